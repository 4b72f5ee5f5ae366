/*
 * Carries a connection token, a user name, a challenge ID and the local external IP, and turns
 * them into bytes and back. The public getters return these fields under other names: GetAddress
 * gives the connection token and GetKey the user name. Deserialize must read the four values in
 * the order Serialize writes them.
 */
using System.IO;

internal sealed class ServerEndpoint : SerializableBase
{
    private string connectionToken;
    private string username;
    private uint challengeId;
    private string externalIp;

    public ServerEndpoint(byte[] rawData) : base(rawData)
    {
        //NO-OP
    }

    public ServerEndpoint(string connectionToken, string username, uint challengeId)
    {
        this.setConnectionToken(connectionToken);
        this.setUserName(username);
        this.setChallengeId(challengeId);
        // The external IP is read from UnityEngine.Network.player when this object is built, not
        // when it is serialized.
        this.setExternalIp(UnityEngine.Network.player.externalIP);
    }

    private void setConnectionToken(string connectionToken)
    {
        this.connectionToken = connectionToken;
    }
    public string GetAddress()
    {
        return this.connectionToken;
    }

    private void setUserName(string username)
    {
        this.username = username;
    }
    public string GetKey()
    {
        return this.username;
    }

    private void setChallengeId(uint challengeId)
    {
        this.challengeId = challengeId;
    }
    public uint GetId()
    {
        return this.challengeId;
    }

    private void setExternalIp(string externalIp)
    {
        this.externalIp = externalIp;
    }
    public string GetExternalAddress()
    {
        return this.externalIp;
    }

    override public byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(memoryStream))
        {
            // BinaryWriter writes each string with a length prefix, so strings of any length
            // round-trip; a null string throws ArgumentNullException.
            writer.Write(this.GetAddress());
            writer.Write(this.GetKey());
            // The challenge ID takes four bytes, written little-endian.
            writer.Write(this.GetId());
            writer.Write(this.GetExternalAddress());

            return memoryStream.ToArray();
        }
    }

    override public void Deserialize(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(memoryStream))
        {
            this.setConnectionToken(reader.ReadString());
            this.setUserName(reader.ReadString());
            this.setChallengeId(reader.ReadUInt32());
            this.setExternalIp(reader.ReadString());
        }
    }
}
