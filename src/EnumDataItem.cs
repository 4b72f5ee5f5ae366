internal sealed class EnumDataItem : CopyableValue<EnumDataItem, object>
{
    public object GetEnumValue()
    {
        return GetValue();
    }

    public override DataType GetKind()
    {
        return DataType.Enum;
    }

    protected override object ConvertValue(object value)
    {
        return value;
    }
}
