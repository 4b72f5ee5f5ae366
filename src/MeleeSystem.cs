internal sealed class MeleeSystem
{
}
