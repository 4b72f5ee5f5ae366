internal sealed class ThumbnailVersionParameters
{
    public UniqueSlotIdentifier slotId;
}
