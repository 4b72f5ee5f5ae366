using System;

internal sealed class ArrayNode : CopyableBase
{
    private Array _value;

    public Array GetValue()
    {
        return _value;
    }

    public void SetValue(Array value)
    {
        _value = value;
    }

    public override object GetBoxedValue()
    {
        return _value;
    }

    public override void SetBoxedValue(object value)
    {
        SetValue((Array)value);
    }

    public override DataType GetKind()
    {
        return DataType.Array;
    }

    public override CopyableBase CopyFrom(CopyableBase source)
    {
        uoc(source.uob());
        SetBoxedValue(source.GetBoxedValue());
        return this;
    }

    public override CopyableBase Clone()
    {
        ArrayNode copy = new ArrayNode();
        copy._value = _value == null ? null : (Array)_value.Clone();
        copy.uoc(uob());
        return copy;
    }
}
