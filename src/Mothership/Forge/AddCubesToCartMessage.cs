namespace Mothership.Forge
{
    internal sealed class AddCubesToCartMessage
    {
        public string productId;
        public uint itemCode;
    }
}
