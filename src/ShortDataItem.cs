/*
 * Holds a 16-bit signed value as a copyable item with boxed access, cloning with its declared
 * type, and conversion from any listed kind. Integer and float sources are cast, which wraps or
 * truncates; doubles, enums and unlisted boxed types go through System.Convert, which rounds and
 * checks the range.
 */
using System;

internal sealed class ShortDataItem : CopyableBase
{
    short value;

    public ShortDataItem()
    {
    }

    public short GetValue()
    {
        return value;
    }

    public void SetValue(short v)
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
        // There is no branch for byte, sbyte or short: those fall through to Convert.ToInt16,
        // which converts them without loss.
        if (v is int)
        {
            // In the default unchecked context, casts keep the low 16 bits: int 70000 becomes
            // 4464, and ushort 40000 becomes -25536.
            SetValue((short)(int)v);
        }
        else if (v is long)
        {
            SetValue((short)(long)v);
        }
        else if (v is ushort)
        {
            SetValue((short)(ushort)v);
        }
        else if (v is uint)
        {
            SetValue((short)(uint)v);
        }
        else if (v is ulong)
        {
            SetValue((short)(ulong)v);
        }
        else if (v is float)
        {
            // Float and double casts truncate toward zero, so -2.7 becomes -2.
            SetValue((short)(float)v);
        }
        else if (v is double)
        {
            SetValue((short)(double)v);
        }
        else
        {
            // Convert.ToInt16 throws OverflowException for results outside -32768 to 32767.
            SetValue(System.Convert.ToInt16(v));
        }
    }

    public override CopyableBase Clone()
    {
        ShortDataItem copy = new ShortDataItem();
        copy.SetValue(value);
        copy.SetDeclaredType(GetDeclaredType());

        return copy;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override DataType GetKind()
    {
        return DataType.Short;
    }

    public override CopyableBase CopyFrom(CopyableBase other)
    {
        // The declared type is set first, so a failing conversion leaves it changed while the
        // value stays untouched.
        SetDeclaredType(other.GetDeclaredType());

        switch (other.GetKind())
        {
            case DataType.Bool:
                // Convert.ToByte turns true into 1 and false into 0, which then widens to short.
                SetValue(System.Convert.ToByte(((BoolNode)other).GetValue()));

                break;
            case DataType.Byte:
                // Byte, sbyte and short sources widen without loss.
                SetValue(((ByteNode)other).GetValue());

                break;
            case DataType.SByte:
                SetValue(((SByteDataItem)other).GetValue());

                break;
            case DataType.Short:
                SetValue(((ShortDataItem)other).GetValue());

                break;
            case DataType.Int:
                SetValue((short)((IntNode)other).GetValue());

                break;
            case DataType.Long:
                SetValue((short)((LongNode)other).GetValue());

                break;
            case DataType.Double:
                // Doubles round to the nearest even integer through Convert.ToInt16, so 2.5 gives
                // 2 and 3.5 gives 4; values out of range throw.
                SetValue(System.Convert.ToInt16(((DoubleDataItem)other).GetValue()));

                break;
            case DataType.Float:
                // Floats, by contrast, are truncated by the cast: 3.9f gives 3.
                SetValue((short)((FloatDataItem)other).GetValue());

                break;
            case DataType.UInt:
                SetValue((short)((UIntValue)other).GetValue());

                break;
            case DataType.ULong:
                SetValue((short)((UInt64Value)other).GetValue());

                break;
            case DataType.Numeric:
                SetValue((short)((NumericValue)other).ReadValue());

                break;
            case DataType.Char:
                SetValue((short)((CharDataItem)other).GetValue());

                break;
            case DataType.Pointer:
                SetValue((short)(int)((PointerValue)other).GetValue());

                break;
            case DataType.Enum:
                SetValue(System.Convert.ToInt16(((EnumDataItem)other).GetEnumValue()));

                break;

            default:
                // Reached for unlisted kinds. A listed kind whose object has a different class has
                // already thrown InvalidCastException at its cast.
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
