internal sealed class Analytics : IAnalytics
{
}
