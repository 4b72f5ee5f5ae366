internal sealed class EnumDataItem : CopyableBase
{
    private object _value;

    public object ysc()
    {
        return _value;
    }

    public override object GetBoxedValue()
    {
        return _value;
    }

    public override void SetBoxedValue(object value)
    {
        _value = value;
    }

    public override DataType GetKind()
    {
        return DataType.Enum;
    }

    public override CopyableBase CopyFrom(CopyableBase source)
    {
        uoc(source.uob());
        _value = source.GetBoxedValue();
        return this;
    }

    public override CopyableBase Clone()
    {
        EnumDataItem copy = new EnumDataItem();
        copy._value = _value;
        copy.uoc(uob());
        return copy;
    }
}
