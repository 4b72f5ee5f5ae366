using System;

internal sealed class MachineSyncHandler
{
    public event Action<MachineTransformSnapshot> SnapshotReceived;

    public MachineTransformSnapshot LastSnapshot { get; private set; }

    public void ssn(byte[] data)
    {
        MachineTransformSnapshot snapshot = new MachineTransformSnapshot(data);
        LastSnapshot = snapshot;
        if (SnapshotReceived != null)
        {
            SnapshotReceived(snapshot);
        }
    }
}
