internal sealed class DecalPool
{
}
