internal sealed class RecycleCompletedSignal
{
}
