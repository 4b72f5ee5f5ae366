/*
 * Carries a single forge action type as a data object.
 */
using Mothership.Forge;

sealed class ForgeActionData
{
    public ForgeActionType type;
}
