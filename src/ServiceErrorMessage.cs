using System.IO;

internal sealed class ServiceErrorMessage : SerializableBase
{
    public aso errorCode;
    public string customMessage;

    public ServiceErrorMessage(byte[] data) : base(data)
    {
    }

    public ServiceErrorMessage(aso requestResult)
    {
        this.errorCode = requestResult;
    }

    public ServiceErrorMessage(string customMessage)
    {
        this.customMessage = customMessage;
        errorCode = aso.STR_ERR_CUSTOM_STRING;
    }

    public override byte[] Serialize()
    {
        using(MemoryStream memoryStream = new MemoryStream())
        using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
        {
            binaryWriter.Write((int)errorCode);
            if (errorCode == aso.STR_ERR_CUSTOM_STRING)
            {
                binaryWriter.Write(customMessage);
            }

            return memoryStream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        using (BinaryReader binaryReader = new BinaryReader(memoryStream))
        {
            errorCode = (aso)binaryReader.ReadInt32();
            if (errorCode == aso.STR_ERR_CUSTOM_STRING)
            {
                customMessage = binaryReader.ReadString();
            }
        }
    }
}
