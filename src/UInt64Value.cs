using System;

internal sealed class UInt64Value : CopyableValue<UInt64Value, ulong>
{
    public override DataType GetKind()
    {
        return DataType.ULong;
    }

    protected override ulong ConvertValue(object value)
    {
        return Convert.ToUInt64(value);
    }
}
