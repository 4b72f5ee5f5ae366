using System;

internal sealed class ArrayNode : CopyableValue<ArrayNode, Array>
{
    public override DataType GetKind()
    {
        return DataType.Array;
    }

    protected override Array ConvertValue(object value)
    {
        return (Array)value;
    }

    protected override Array CopyValue(Array value)
    {
        return value == null ? null : (Array)value.Clone();
    }
}
