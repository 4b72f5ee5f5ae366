using Svelto.ServiceLayer;

internal sealed class ResetMachineStateRequest : ayn, IServiceRequest
{
    public void Execute()
    {
        InviteRegistry.rog = new ItemGroup2();
        InviteRegistry.roh = null;
    }
}
