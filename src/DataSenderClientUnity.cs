/*
 * Serializes a RigidbodySnapshot, Base64-encodes the bytes so they can travel as a string RPC
 * argument, and sends them only to the server through the NetworkView cached in Awake.
 */
using System;
using UnityEngine;


public sealed class DataSenderClientUnity : MonoBehaviour, AimPointSink
{
	NetworkView _networkViewCached;

	/// <summary>
	/// Relies on Awake having found a NetworkView on the same object.
	/// </summary>
	void AimPointSink.SetSnapshot( RigidbodySnapshot data )
	{
		string safeData = Convert.ToBase64String(data.Serialize());
		_networkViewCached.RPC("ReceiveDataFromClient", RPCMode.Server, safeData);
	}

	void Awake()
	{
		_networkViewCached = gameObject.GetComponent<NetworkView>();
	}

	/// <summary>
	/// Receiving end of the RPC; on this side it does nothing.
	/// </summary>
	[UnityEngine.RPC]
	void ReceiveDataFromClient(string safeData)
	{
       
    }
}
