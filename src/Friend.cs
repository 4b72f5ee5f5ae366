/*
 * Stores one friend entry: a name, a presence status and an online flag. It can be built from a
 * byte array whose layout is a status byte, then an online byte, then the UTF-8 name.
 */
using System;
using System.Text;

internal sealed class Friend
{
	private bool _isOnline;

	private string _name;

	private FriendStatus _presence;

	public Friend() {
		// Leaves presence at the enum's default value and the friend offline.
		this._name = string.Empty;
	}

	public Friend(string name, FriendStatus pres) {
		this._name     = name;
		this._presence = pres;
	}

	// custom deserializing method that builds an instance from the content of a byte array
	public static object Deserialize(byte[] bytes) {
		// Needs at least two bytes, or the indexing throws. Any byte value is cast to FriendStatus
		// without a range check. A nonzero second byte means online, and exactly two bytes gives
		// an empty name.
		FriendStatus pres      = (FriendStatus)bytes[0];
		bool     online        = Convert.ToBoolean(bytes[1]);
		int      stringByteLen = bytes.Length - 2;
        byte[]   stringBytes   = new byte[stringByteLen];

        Array.Copy(bytes, 2, stringBytes, 0, stringByteLen);

        string name = Encoding.UTF8.GetString(stringBytes);
        Friend result = new Friend(name, pres);
        result.SetOnline(online);
		return result;
	}

	public string GetName() {
		return this._name;
	}

	public bool IsOnline() {
		return this._isOnline;
	}

	public FriendStatus GetPresence() {
		return this._presence;
	}

	public override string ToString() {
		return this._name + " : " + this._presence;
	}

	public void SetOnline(bool online) {
		this._isOnline = online;
	}

	public void SetPresence(FriendStatus pres) {
		this._presence = pres;
	}
}
