internal sealed class ResourceLoader
{
}
