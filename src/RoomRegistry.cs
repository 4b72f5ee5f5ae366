internal sealed class RoomRegistry
{
}
