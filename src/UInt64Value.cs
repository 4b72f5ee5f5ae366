using System;

internal sealed class UInt64Value : CopyableBase
{
    private ulong _value;

    public ulong GetValue()
    {
        return _value;
    }

    public void SetValue(ulong value)
    {
        _value = value;
    }

    public override object GetBoxedValue()
    {
        return GetValue();
    }

    public override void SetBoxedValue(object value)
    {
        SetValue(Convert.ToUInt64(value));
    }

    public override CopyableBase Clone()
    {
        UInt64Value copy = new UInt64Value();
        copy.SetValue(_value);
        copy.uoc(uob());
        return copy;
    }

    public override DataType GetKind()
    {
        return DataType.ULong;
    }

    public override CopyableBase CopyFrom(CopyableBase other)
    {
        uoc(other.uob());
        SetBoxedValue(other.GetBoxedValue());
        return this;
    }
}
