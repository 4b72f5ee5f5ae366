/*
 * Disconnects the assigned client connection when this object is destroyed. Nothing happens if
 * none was assigned.
 */
using UnityEngine;

public sealed class NetworkDisconnectionOnDestroyClient : MonoBehaviour
{
	public INetworkConnectionClient networkConnection { private get; set; }

	private void OnDestroy()
	{
		if (this.networkConnection != null)
		{
			this.networkConnection.Disconnect();
		}
	}
}
