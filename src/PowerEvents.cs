internal sealed class PowerEvents : EventChannel<int, float>
{
}
