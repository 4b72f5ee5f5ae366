/*
 * Stops the assigned server when this object is destroyed. Nothing happens if none was assigned.
 */
using UnityEngine;

public sealed class NetworkDisconnectionOnDestroyServer : MonoBehaviour
{
	public INetworkConnectionServer networkConnection { private get; set; }

	private void OnDestroy()
	{
		if (this.networkConnection != null)
		{
			this.networkConnection.StopServer();
		}
	}
}
