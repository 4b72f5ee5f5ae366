internal interface IAnalytics
{
}
