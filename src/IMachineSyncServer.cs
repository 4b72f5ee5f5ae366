/*
 * Contract for a server that writes machine data into a Unity BitStream.
 */
using UnityEngine;

public interface IMachineSyncServer
{
	//-- Methods
	void SendData(BitStream stream);
}
