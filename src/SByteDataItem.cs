/*
 * Holds a signed byte as a copyable value: it can be read and written boxed, cloned with its
 * declared type, and filled from another value of any listed kind. Depending on the source type,
 * conversion uses either a plain cast, which wraps or truncates, or System.Convert, which rounds
 * and throws on overflow.
 */
using System;

internal sealed class SByteDataItem : CopyableBase
{
    sbyte value;

    public SByteDataItem()
    {
    }

    public sbyte GetValue()
    {
        return value;
    }

    public void SetValue(sbyte v)
    {
        value = v;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetBoxedValue()
    {
        return GetValue();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetBoxedValue(object v)
    {
        // Numeric types use an explicit cast, which in the default unchecked context keeps the low
        // 8 bits: int 200 becomes -56, and ushort 300 becomes 44.
        if (v is byte)
        {
            SetValue((sbyte)(byte)v);
        }
        else if (v is short)
        {
            SetValue((sbyte)(short)v);
        }
        else if (v is int)
        {
            SetValue((sbyte)(int)v);
        }
        else if (v is long)
        {
            SetValue((sbyte)(long)v);
        }
        else if (v is ushort)
        {
            SetValue((sbyte)(ushort)v);
        }
        else if (v is uint)
        {
            SetValue((sbyte)(uint)v);
        }
        else if (v is ulong)
        {
            SetValue((sbyte)(ulong)v);
        }
        else if (v is float)
        {
            // Floating values are truncated toward zero, so 3.9 becomes 3.
            SetValue((sbyte)(float)v);
        }
        else if (v is double)
        {
            SetValue((sbyte)(double)v);
        }
        else
        {
            // Everything else, including sbyte itself, bool and strings, goes through
            // Convert.ToSByte, which throws OverflowException for results outside -128 to 127.
            SetValue(System.Convert.ToSByte(v));
        }
    }

    public override CopyableBase Clone()
    {
        SByteDataItem copy = new SByteDataItem();
        copy.SetValue(value);
        // Copies the value and the declared type into a new, separate item.
        copy.SetDeclaredType(GetDeclaredType());

        return copy;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override DataType GetKind()
    {
        return DataType.SByte;
    }

    public override CopyableBase CopyFrom(CopyableBase other)
    {
        // The declared type is set before converting, so if the switch throws, the declared type
        // has changed while the value has not.
        SetDeclaredType(other.GetDeclaredType());

        // Each case casts other to the class matching its kind. A mismatched class throws
        // InvalidCastException, and an unlisted kind throws ArgumentOutOfRangeException.
        switch (other.GetKind())
        {
            case DataType.Bool:
                // True copies as 1 and false as 0.
                SetValue(System.Convert.ToSByte(((BoolNode)other).GetValue()));

                break;
            case DataType.SByte:
                SetValue(((SByteDataItem)other).GetValue());

                break;
            case DataType.Double:
                // Unlike the boxed path, doubles go through Convert.ToSByte, which rounds to the
                // nearest even integer and throws outside the sbyte range: 3.9 gives 4, and 2.5
                // gives 2.
                SetValue(System.Convert.ToSByte(((DoubleDataItem)other).GetValue()));

                break;
            case DataType.Byte:
                SetValue((sbyte)((ByteNode)other).GetValue());

                break;
            case DataType.Short:
                SetValue((sbyte)((ShortDataItem)other).GetValue());

                break;
            case DataType.Int:
                SetValue((sbyte)((IntNode)other).GetValue());

                break;
            case DataType.Float:
                SetValue((sbyte)((FloatDataItem)other).GetValue());

                break;
            case DataType.UInt:
                SetValue((sbyte)((UIntValue)other).GetValue());

                break;
            case DataType.Long:
                SetValue((sbyte)((LongNode)other).GetValue());

                break;
            case DataType.ULong:
                SetValue((sbyte)((UInt64Value)other).GetValue());

                break;
            case DataType.Enum:
                SetValue(System.Convert.ToSByte(((EnumDataItem)other).GetEnumValue()));

                break;
            case DataType.Pointer:
                // The pointer value is narrowed to int first and then cast to sbyte.
                SetValue((sbyte)(int)((PointerValue)other).GetValue());

                break;
            case DataType.Char:
                SetValue((sbyte)((CharDataItem)other).GetValue());

                break;
            case DataType.Numeric:
                SetValue((sbyte)((NumericValue)other).ReadValue());

                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        // Returning this lets calls be chained.
        return this;
    }
}
