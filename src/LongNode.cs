using System;

internal sealed class LongNode : CopyableBase
{
    private long _value;

    public long GetValue()
    {
        return _value;
    }

    public void SetValue(long value)
    {
        _value = value;
    }

    public override object GetBoxedValue()
    {
        return GetValue();
    }

    public override void SetBoxedValue(object value)
    {
        SetValue(Convert.ToInt64(value));
    }

    public override CopyableBase Clone()
    {
        LongNode copy = new LongNode();
        copy.SetValue(_value);
        copy.uoc(uob());
        return copy;
    }

    public override DataType GetKind()
    {
        return DataType.Long;
    }

    public override CopyableBase CopyFrom(CopyableBase other)
    {
        uoc(other.uob());
        SetBoxedValue(other.GetBoxedValue());
        return this;
    }
}
