internal sealed class GameClock
{
}
