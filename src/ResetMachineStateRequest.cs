/*
 * Replaces the active platoon with a new ItemGroup2 and clears roh.
 */
using Svelto.ServiceLayer;

internal sealed class ResetMachineStateRequest : IResetMachineStateRequest, IServiceRequest
{
    public void Execute()
    {
        InviteRegistry.ActivePlatoon = new ItemGroup2();
        InviteRegistry.roh = null;
    }
}
