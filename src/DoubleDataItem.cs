using System;

internal sealed class DoubleDataItem : CopyableValue<DoubleDataItem, double>
{
    public DoubleDataItem()
    {
    }

    public DoubleDataItem(Enum value)
    {
        SetValue(Convert.ToDouble(value));
        SetDeclaredType(value.GetType());
    }

    public override DataType GetKind()
    {
        return DataType.Double;
    }

    protected override double ConvertValue(object value)
    {
        return Convert.ToDouble(value);
    }
}
