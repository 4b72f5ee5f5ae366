/*
 * Forge actions in initiate and confirm pairs, for removing all items and for forging.
 */
namespace Mothership.Forge
{
	public enum ForgeActionType
	{
		RemoveAllItemsInitiated,
		RemoveAllItemsConfirmed,
		ForgeItemsInitiate,
		ForgeItemsConfirmed
	};
}
