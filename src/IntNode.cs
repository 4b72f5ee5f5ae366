using System;

internal sealed class IntNode : CopyableValue<IntNode, int>
{
    public override DataType GetKind()
    {
        return DataType.Int;
    }

    protected override int ConvertValue(object value)
    {
        return Convert.ToInt32(value);
    }
}
