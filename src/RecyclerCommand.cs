/*
 * Holds one recycler action type as a plain mutable data object.
 */
using Mothership;
using Mothership.Recycler;

internal sealed class RecyclerCommand
{
    public RecyclerActionType ActionType;

    public RecyclerCommand()
    {
    }
}
