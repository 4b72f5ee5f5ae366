namespace Mothership.Forge
{
    internal sealed class RemoveCubesFromCartMessage
    {
        public string productId;
        public uint itemCode;
    }
}
