using System.IO;

sealed class FloatPairData : SerializableBase
{
    public float FirstValue;
    public float SecondValue;

    public FloatPairData(float firstValue, float secondValue)
    {
        FirstValue = firstValue;
        SecondValue = secondValue;
    }

    public FloatPairData(FloatPairData other)
    {
        FirstValue = other.FirstValue;
        SecondValue = other.SecondValue;
    }

    public FloatPairData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(FirstValue);
                writer.Write(SecondValue);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                FirstValue = reader.ReadSingle();
                SecondValue = reader.ReadSingle();
            }
        }
    }
}
