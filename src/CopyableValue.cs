internal abstract class CopyableValue<TSelf, TValue> : CopyableBase where TSelf : CopyableValue<TSelf, TValue>, new()
{
    private TValue _value;

    public TValue GetValue()
    {
        return _value;
    }

    public void SetValue(TValue value)
    {
        _value = value;
    }

    public override object GetBoxedValue()
    {
        return _value;
    }

    public override void SetBoxedValue(object value)
    {
        SetValue(ConvertValue(value));
    }

    public override CopyableBase CopyFrom(CopyableBase source)
    {
        SetDeclaredType(source.GetDeclaredType());
        SetBoxedValue(source.GetBoxedValue());
        return this;
    }

    public override CopyableBase Clone()
    {
        CopyableValue<TSelf, TValue> copy = new TSelf();
        copy._value = CopyValue(_value);
        copy.SetDeclaredType(GetDeclaredType());
        return copy;
    }

    protected abstract TValue ConvertValue(object value);

    protected virtual TValue CopyValue(TValue value)
    {
        return value;
    }
}
