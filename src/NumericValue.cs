/*
 * Stores one double and converts other numeric copyables into it.
 */
using System;

internal sealed class NumericValue : CopyableBase
{
    private double _value;

    public double ReadValue()
    {
        return _value;
    }

    public void WriteValue(double a)
    {
        _value = a;
    }

    public override object GetBoxedValue()
    {
        return ReadValue();
    }

    public override void SetBoxedValue(object a)
    {
        WriteValue(Convert.ToDouble(a));
    }

    public override CopyableBase Clone()
    {
        var ret = new NumericValue();
        ret.WriteValue(_value);
        ret.SetDeclaredType(GetDeclaredType());
        return ret;
    }

    public override DataType GetKind()
    {
        return DataType.Double;
    }

    /// <summary>
    /// The declared type is copied before the kind check. An unsupported kind throws
    /// ArgumentOutOfRangeException after changing it but before changing the value. Each kind is
    /// cast to its concrete class, and long or ulong values above 2^53 lose precision; for example,
    /// 9007199254740993 becomes 9007199254740992.
    /// </summary>
    public override CopyableBase CopyFrom(CopyableBase a)
    {
        SetDeclaredType(a.GetDeclaredType());
        switch (a.GetKind())
        {
            case DataType.Double:
                WriteValue(((NumericValue)a).ReadValue());
                break;
            case DataType.Char:
                WriteValue(((CharDataItem)a).GetValue());
                break;
            case DataType.Byte:
                WriteValue(((ByteNode)a).GetValue());
                break;
            case DataType.Short:
                WriteValue(((ShortDataItem)a).GetValue());
                break;
            case DataType.Int:
                WriteValue(((IntNode)a).GetValue());
                break;
            case DataType.Long:
                WriteValue(((LongNode)a).GetValue());
                break;
            case DataType.SByte:
                WriteValue(((SByteDataItem)a).GetValue());
                break;
            case DataType.Float:
                WriteValue(((FloatDataItem)a).GetValue());
                break;
            case DataType.UInt:
                WriteValue(((UIntValue)a).GetValue());
                break;
            case DataType.ULong:
                WriteValue(((UInt64Value)a).GetValue());
                break;
            case DataType.Enum:
                WriteValue((double)((EnumDataItem)a).GetEnumValue());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
