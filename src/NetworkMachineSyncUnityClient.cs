/*
 * Applies machine sync data that the server sends as a Unity RPC: the Base64 string is decoded to
 * bytes and passed to the injected MachineSyncHandler.
 */
using Svelto.IoC;
using System;
using UnityEngine;

public sealed class NetworkMachineSyncUnityClient : MonoBehaviour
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

    [UnityEngine.RPC]
    private void ReceiveIndividualMachineDataFromServer(string encodedData)
    {
        byte[] data = Convert.FromBase64String(encodedData);
        this.machineSync.ApplyMachineSyncData(data);
    }
}
