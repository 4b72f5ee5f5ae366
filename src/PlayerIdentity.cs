internal sealed class PlayerIdentity
{
}
