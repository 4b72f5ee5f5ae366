namespace Mothership.Forge
{
    internal sealed class CartUpdatedMessage
    {
    }
}
