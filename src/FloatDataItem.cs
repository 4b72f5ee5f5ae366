using System;

internal sealed class FloatDataItem : CopyableValue<FloatDataItem, float>
{
    public override DataType GetKind()
    {
        return DataType.Float;
    }

    protected override float ConvertValue(object value)
    {
        return Convert.ToSingle(value);
    }
}
