internal sealed class RecycleResultSignal
{
}
