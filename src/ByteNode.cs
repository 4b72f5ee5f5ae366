using System;

internal sealed class ByteNode : CopyableValue<ByteNode, byte>
{
    public override DataType GetKind()
    {
        return DataType.Byte;
    }

    protected override byte ConvertValue(object value)
    {
        return Convert.ToByte(value);
    }
}
