/// <summary>
/// Packet carrying a name and a port, written as one length byte, the name's ASCII bytes, then the
/// first two bytes of BitConverter's output for Port. Deserialize reads the same layout back,
/// taking Port as an unsigned 16-bit value, so ports must fit 0 to 65535. For example, "ab" with
/// port 2500 on a little-endian machine gives 2, 'a', 'b', 0xC4, 0x09.
/// </summary>
internal sealed class NamePacket : SerializableBase {
    public string Name = StringResolver.ResolveString(1518599040);
    public int Port = 2500;

    public NamePacket(string name, int port) {
        Name = name;
        Port = port;
    }

    public NamePacket(byte[] data) : base(data) {
    }

    public override byte[] Serialize() {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            stream.WriteByte((byte)Name.Length);
            stream.Write(encoding.GetBytes(Name), 0, Name.Length);
            stream.Write(System.BitConverter.GetBytes(Port), 0, 2);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data) {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data)) {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream)) {
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                int length = reader.ReadByte();
                Name = encoding.GetString(reader.ReadBytes(length));
                Port = reader.ReadUInt16();
            }
        }
    }
}
