internal sealed class GargeSlotsUsedTracker
{
}
