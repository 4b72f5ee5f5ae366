using System;

internal sealed class ByteNode : CopyableBase
{
    private byte _value;

    public byte GetValue()
    {
        return _value;
    }

    public void SetValue(byte value)
    {
        _value = value;
    }

    public override object GetBoxedValue()
    {
        return GetValue();
    }

    public override void SetBoxedValue(object value)
    {
        SetValue(Convert.ToByte(value));
    }

    public override CopyableBase Clone()
    {
        ByteNode copy = new ByteNode();
        copy.SetValue(_value);
        copy.uoc(uob());
        return copy;
    }

    public override DataType GetKind()
    {
        return DataType.Byte;
    }

    public override CopyableBase CopyFrom(CopyableBase other)
    {
        uoc(other.uob());
        SetBoxedValue(other.GetBoxedValue());
        return this;
    }
}
