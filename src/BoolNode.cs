using System;

internal sealed class BoolNode : CopyableValue<BoolNode, bool>
{
    public override DataType GetKind()
    {
        return DataType.Bool;
    }

    protected override bool ConvertValue(object value)
    {
        return Convert.ToBoolean(value);
    }
}
