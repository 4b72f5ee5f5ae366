using System;

internal sealed class LongNode : CopyableValue<LongNode, long>
{
    public override DataType GetKind()
    {
        return DataType.Long;
    }

    protected override long ConvertValue(object value)
    {
        return Convert.ToInt64(value);
    }
}
