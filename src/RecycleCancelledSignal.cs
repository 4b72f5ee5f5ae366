internal sealed class RecycleCancelledSignal
{
}
