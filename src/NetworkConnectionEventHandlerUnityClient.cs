/*
 * Passes Unity networking disconnect and connection-failure messages to the assigned status
 * handler, and logs each one first.
 */
using System;
using UnityEngine;

public sealed class NetworkConnectionEventHandlerUnityClient : MonoBehaviour
{
	public IConnectionStatusHandlerClient connectionStatusHandler { private get; set; }

	private void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		Utility.Console.Log(info.ToString());
		// A clean disconnect and a lost connection go to different handler calls. Any other value
		// is only logged.
		switch (info)
		{
		case NetworkDisconnection.Disconnected:
			this.connectionStatusHandler.OnDisconnected();
			break;
		case NetworkDisconnection.LostConnection:
			this.connectionStatusHandler.OnConnectionLost();
			break;
		}
	}

	private void OnFailedToConnect(NetworkConnectionError error)
	{
		Utility.Console.Log(error.ToString());
		// The error's enum name is passed as the failure message.
		this.connectionStatusHandler.OnConnectionFailed(error.ToString());
	}
}
