using System;

internal sealed class CharDataItem : CopyableBase
{
    private char _value;

    public char GetValue()
    {
        return _value;
    }

    public void SetValue(char value)
    {
        _value = value;
    }

    public override object GetBoxedValue()
    {
        return GetValue();
    }

    public override void SetBoxedValue(object value)
    {
        SetValue(Convert.ToChar(value));
    }

    public override CopyableBase Clone()
    {
        CharDataItem copy = new CharDataItem();
        copy.SetValue(_value);
        copy.uoc(uob());
        return copy;
    }

    public override DataType GetKind()
    {
        return DataType.Char;
    }

    public override CopyableBase CopyFrom(CopyableBase other)
    {
        uoc(other.uob());
        SetBoxedValue(other.GetBoxedValue());
        return this;
    }
}
