/*
 * Recycler actions in initiate and confirm pairs, for removing all items and for recycling.
 */
namespace Mothership.Recycler
{
	public enum RecyclerActionType
	{
		RemoveAllItemsInitiated,
		RemoveAllItemsConfirmed,
		RecycleItemsInitiate,
		RecycleItemsConfirmed
	};
}
