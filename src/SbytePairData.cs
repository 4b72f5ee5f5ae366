/*
 * Serializes two integers as one signed byte each, so a message is exactly two bytes. The values
 * can be set only by the constructor or by Deserialize.
 */
using System;
using BinaryWriter = System.IO.BinaryWriter;
using MemoryStream = System.IO.MemoryStream;

sealed class SbytePairData : SerializableBase
{
    Int32 x;

    Int32 y;

    public SbytePairData(byte[] bytes) : base(bytes)
    {
    }

    public SbytePairData(Int32 codedDescriptor, Int32 percentageHealth)
    {
        SetX(codedDescriptor);
        SetY(percentageHealth);
    }

    public Int32 GetX() { return this.x; }

    private void SetX(Int32 value) { this.x = value; }

    public Int32 GetY() { return this.y; }

    private void SetY(Int32 value) { this.y = value; }

    override public Byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Each value keeps only its low 8 bits. 100 round-trips as 100, but 200 is written
                // and read back as -56, so both values must stay within -128..127.
                writer.Write((SByte)this.GetX());
                writer.Write((SByte)this.GetY());

                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] byte4Message)
    {
        using (MemoryStream stream = new MemoryStream(byte4Message))
        {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream))
            {
                SetX(reader.ReadSByte());
                SetY(reader.ReadSByte());
            }
        }
    }
}
