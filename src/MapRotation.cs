internal sealed class MapRotation
{
}
