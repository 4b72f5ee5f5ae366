/*
 * Binary form of a service error. It holds an error code and, only for STR_ERR_CUSTOM_STRING, a
 * custom message. Serialize writes the code as an int and then the optional string. Deserialize
 * reads back in the same order.
 */
using System.IO;

internal sealed class ServiceErrorMessage : SerializableBase
{
    public AntiCheatErrorCode errorCode;
    public string customMessage;

    public ServiceErrorMessage(byte[] data) : base(data)
    {
    }

    public ServiceErrorMessage(AntiCheatErrorCode requestResult)
    {
        this.errorCode = requestResult;
    }

    public ServiceErrorMessage(string customMessage)
    {
        this.customMessage = customMessage;
        // Setting this code is what makes Serialize include the message.
        errorCode = AntiCheatErrorCode.STR_ERR_CUSTOM_STRING;
    }

    public override byte[] Serialize()
    {
        using(MemoryStream memoryStream = new MemoryStream())
        using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
        {
            binaryWriter.Write((int)errorCode);
            // The string is written only for this code, so Deserialize must test the same code to
            // read the same layout back.
            if (errorCode == AntiCheatErrorCode.STR_ERR_CUSTOM_STRING)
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
            errorCode = (AntiCheatErrorCode)binaryReader.ReadInt32();
            if (errorCode == AntiCheatErrorCode.STR_ERR_CUSTOM_STRING)
            {
                customMessage = binaryReader.ReadString();
            }
        }
    }
}
