internal sealed class DeathEvents : EventChannel<int, int>
{
}
