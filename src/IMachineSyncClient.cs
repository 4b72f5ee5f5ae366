/*
 * Contract for a client that reads machine data from a Unity BitStream.
 */
using UnityEngine;

public interface IMachineSyncClient
{
	//-- Methods
	void ReceiveData(BitStream stream);
}
