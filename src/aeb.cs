internal sealed class aeb
{
}
