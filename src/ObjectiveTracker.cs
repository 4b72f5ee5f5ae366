internal sealed class ObjectiveTracker
{
}
