internal sealed class PathFinder
{
}
