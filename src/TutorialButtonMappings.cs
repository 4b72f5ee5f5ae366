/*
 * Declares plain data types: a machine build record, an int observable, and a char value wrapper
 * that can be set from other data kinds. CharDataValue stores one char and exposes it boxed and by
 * kind. CopyFrom converts other copyable values into it, and Clone duplicates it together with its
 * declared type.
 */
using Svelto.DataStructures;
using Svelto.Observer;

sealed class MachineBuildData
{
    public uint Id;
    public MachineModel Model;
    public uint Cost;
    public FasterList<MovementCategory> Categories;
    public bool IsUnlocked;
    public SlotIndexList Slot;
    public ControlType Control;
}

sealed class IntObservable : Observable<int>
{
}

sealed class CharDataValue : CopyableBase
{
    public CharDataValue() { }
    public char GetValue() { return _value; }

    public void SetValue(char data) { _value = data; }

    override public object GetBoxedValue() { return GetValue(); }
    /// <summary>
    /// Convert.ToChar accepts integral values in the char range and one-character strings; other
    /// input makes it throw.
    /// </summary>
    override public void SetBoxedValue(object data) { SetValue(System.Convert.ToChar(data)); }

    override public DataType GetKind() { return DataType.Char; }
    /// <summary>
    /// Copies the declared type first, then converts the source value by its kind and returns this
    /// for chaining. Numeric kinds use casts, which in the default unchecked context keep the low
    /// 16 bits, so int 65601 becomes 65 ('A'). Floats truncate, and doubles pass through uint
    /// first. Unlisted kinds throw ArgumentOutOfRangeException after the declared type has already
    /// been copied.
    /// </summary>
    override public CopyableBase CopyFrom(CopyableBase data)
    {
        SetDeclaredType(data.GetDeclaredType());
        switch(data.GetKind())
        {
            case DataType.Bool: SetValue(System.Convert.ToChar(((BoolNode)data).GetValue())); break;
            case DataType.Int: SetValue((char)((IntNode)data).GetValue()); break;
            case DataType.Long: SetValue((char)((LongNode)data).GetValue()); break;
            case DataType.Short: SetValue((char)((ShortDataItem)data).GetValue()); break;
            case DataType.UInt: SetValue((char)((UIntValue)data).GetValue()); break;
            case DataType.ULong: SetValue((char)((UInt64Value)data).GetValue()); break;
            case DataType.Float: SetValue((char)((FloatDataItem)data).GetValue()); break;
            case DataType.Pointer: SetValue((char)(int)((PointerValue)data).GetValue()); break;
            case DataType.Double: SetValue((char)(uint)((DoubleDataItem)data).GetValue()); break;
            case DataType.Enum: SetValue(System.Convert.ToChar(((EnumDataItem)data).GetEnumValue())); break;
            case DataType.SByte: SetValue((char)((SByteDataItem)data).GetValue()); break;
            case DataType.Byte: SetValue((char)((ByteNode)data).GetValue()); break;
            case DataType.Char: SetValue(((CharDataValue)data).GetValue()); break;
            // Convert.ToChar on a string requires exactly one character.
            case DataType.String: SetValue(System.Convert.ToChar((object)((StringValueData)data).GetTextValue())); break;
            default: throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
    override public CopyableBase Clone()
    {
        // The clone is independent: it copies both the char value and the declared type.
        var copy = new CharDataValue();
        copy.SetValue(_value);
        copy.SetDeclaredType(GetDeclaredType());
        return copy;
    }

    private char _value;
}
