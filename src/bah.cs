internal sealed class bah
{
}
