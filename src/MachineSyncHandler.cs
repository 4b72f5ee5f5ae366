using System;
using Svelto.IoC;

internal sealed class MachineSyncHandler
{
    [Inject] internal MachineUpdaterRegistry MachineUpdaters { private get; set; }

    public void ApplyMachineSyncData(byte[] data)
    {
        RemoteMachineUpdater updater = MachineUpdaters.GetUpdater(BitConverter.ToInt32(data, 0)) as RemoteMachineUpdater;
        if (updater != null)
        {
            updater.AddSnapshot(new MachineTransformSnapshot(data[4..]));
        }
    }
}
