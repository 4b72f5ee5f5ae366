using System;

internal sealed class DoubleDataItem : CopyableBase
{
    private double _value;

    public DoubleDataItem()
    {
    }

    public DoubleDataItem(Enum value)
    {
        _value = Convert.ToDouble(value);
        uoc(value.GetType());
    }

    public double GetValue()
    {
        return _value;
    }

    public void SetValue(double value)
    {
        _value = value;
    }

    public override object GetBoxedValue()
    {
        return GetValue();
    }

    public override void SetBoxedValue(object value)
    {
        SetValue(Convert.ToDouble(value));
    }

    public override CopyableBase Clone()
    {
        DoubleDataItem copy = new DoubleDataItem();
        copy.SetValue(_value);
        copy.uoc(uob());
        return copy;
    }

    public override DataType GetKind()
    {
        return DataType.Double;
    }

    public override CopyableBase CopyFrom(CopyableBase other)
    {
        uoc(other.uob());
        SetBoxedValue(other.GetBoxedValue());
        return this;
    }
}
