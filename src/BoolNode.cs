using System;

internal sealed class BoolNode : CopyableBase
{
    private bool _value;

    public bool GetValue()
    {
        return _value;
    }

    public void SetValue(bool value)
    {
        _value = value;
    }

    public override object GetBoxedValue()
    {
        return GetValue();
    }

    public override void SetBoxedValue(object value)
    {
        SetValue(Convert.ToBoolean(value));
    }

    public override CopyableBase Clone()
    {
        BoolNode copy = new BoolNode();
        copy.SetValue(_value);
        copy.uoc(uob());
        return copy;
    }

    public override DataType GetKind()
    {
        return DataType.Bool;
    }

    public override CopyableBase CopyFrom(CopyableBase other)
    {
        uoc(other.uob());
        SetBoxedValue(other.GetBoxedValue());
        return this;
    }
}
