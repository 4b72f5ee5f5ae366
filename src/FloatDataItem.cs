using System;

internal sealed class FloatDataItem : CopyableBase
{
    private float _value;

    public float GetValue()
    {
        return _value;
    }

    public void SetValue(float value)
    {
        _value = value;
    }

    public override object GetBoxedValue()
    {
        return GetValue();
    }

    public override void SetBoxedValue(object value)
    {
        SetValue(Convert.ToSingle(value));
    }

    public override CopyableBase Clone()
    {
        FloatDataItem copy = new FloatDataItem();
        copy.SetValue(_value);
        copy.uoc(uob());
        return copy;
    }

    public override DataType GetKind()
    {
        return DataType.Float;
    }

    public override CopyableBase CopyFrom(CopyableBase other)
    {
        uoc(other.uob());
        SetBoxedValue(other.GetBoxedValue());
        return this;
    }
}
