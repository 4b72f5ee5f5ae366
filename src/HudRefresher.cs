internal sealed class HudRefresher
{
}
