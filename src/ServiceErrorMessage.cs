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

    public override byte[] __n0363739ad3f4350c5e1bbbf9()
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

    public override void __n5beb63a1cd8fe4a9b3655bc3(byte[] data)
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
