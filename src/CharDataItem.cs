using System;

internal sealed class CharDataItem : CopyableValue<CharDataItem, char>
{
    public override DataType GetKind()
    {
        return DataType.Char;
    }

    protected override char ConvertValue(object value)
    {
        return Convert.ToChar(value);
    }
}
