internal sealed class LoadoutItem2
{
}
