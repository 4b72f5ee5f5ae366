internal sealed class JetpackSystem
{
}
