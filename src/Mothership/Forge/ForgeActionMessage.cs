namespace Mothership.Forge
{
    internal sealed class ForgeActionMessage
    {
        public ForgeActionType type;
    }
}
