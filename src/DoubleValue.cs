using System;

internal sealed class DoubleValue : CopyableBase
{
    private UIntPtr _value;

    public UIntPtr GetValue()
    {
        return _value;
    }

    public void SetValue(UIntPtr value)
    {
        _value = value;
    }

    public override object GetBoxedValue()
    {
        return _value;
    }

    public override void SetBoxedValue(object value)
    {
        if (value is UIntPtr)
        {
            SetValue((UIntPtr)value);
        }
        else if (value is IntPtr)
        {
            SetValue(new UIntPtr((ulong)((IntPtr)value).ToInt64()));
        }
        else
        {
            SetValue(new UIntPtr(Convert.ToUInt64(value)));
        }
    }

    public override DataType GetKind()
    {
        return DataType.UPointer;
    }

    public override CopyableBase CopyFrom(CopyableBase source)
    {
        uoc(source.uob());
        SetBoxedValue(source.GetBoxedValue());
        return this;
    }

    public override CopyableBase Clone()
    {
        DoubleValue copy = new DoubleValue();
        copy._value = _value;
        copy.uoc(uob());
        return copy;
    }
}
