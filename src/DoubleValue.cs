using System;

internal sealed class DoubleValue : CopyableValue<DoubleValue, UIntPtr>
{
    public override DataType GetKind()
    {
        return DataType.UPointer;
    }

    protected override UIntPtr ConvertValue(object value)
    {
        if (value is UIntPtr)
        {
            return (UIntPtr)value;
        }
        if (value is IntPtr)
        {
            return new UIntPtr((ulong)((IntPtr)value).ToInt64());
        }
        return new UIntPtr(Convert.ToUInt64(value));
    }
}
