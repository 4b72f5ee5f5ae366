internal sealed class RecycleRequestSignal
{
}
