/*
 * Receives robot motion stream data through Bolt and passes each payload to the injected
 * MachineSyncHandler. When Bolt finishes starting, the handler is registered on the robot motion
 * channel of the RobotStreamContainerBolt taken from the service locator, and it is unregistered
 * when shutdown begins.
 */
using Bolt;
using System;
using Svelto.IoC;
using UdpKit;

public sealed class NetworkMachineSyncBoltClient : Bolt.GlobalEventListener
{
    private MachineSyncHandler _machineSync;

    [Inject]
    internal MachineSyncHandler machineSync
    {
        private get
        {
            return this._machineSync;
        }
        set
        {
            this._machineSync = value;
        }
    }

    public override void BoltStartDone()
    {
        RobotStreamContainerBolt bolt = ServiceLocator.GetInstance().Resolve<RobotStreamContainerBolt>();
        bolt.Register(RobotStreamContainerBolt.RobotMotionChannel, new Action<BoltConnection, UdpStreamData>(this.OnStreamDataReceived));
    }

    public override void BoltShutdownBegin(AddCallback registerDoneCallback)
    {
        RobotStreamContainerBolt bolt = ServiceLocator.GetInstance().Resolve<RobotStreamContainerBolt>();
        // A new delegate to the same method and target compares equal to the one registered at
        // start.
        bolt.Unregister(RobotStreamContainerBolt.RobotMotionChannel, new Action<BoltConnection, UdpStreamData>(this.OnStreamDataReceived));
    }

    private void OnStreamDataReceived(BoltConnection connection, UdpStreamData streamData)
    {
        this.machineSync.ApplyMachineSyncData(streamData.Data);
    }
}
