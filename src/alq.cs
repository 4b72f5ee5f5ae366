internal sealed class alq
{
}
