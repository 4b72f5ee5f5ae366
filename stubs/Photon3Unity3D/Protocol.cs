// Stand-in for the Photon client's Protocol: its own small type-tagged binary encoding of values (custom types by their registered code), and the length-prefixed frames that the peer and the game server stand-in exchange.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Photon.Enums;

namespace ExitGames.Client.Photon
{
    public static class Protocol
    {
        public const int MaxFrameLength = 64 * 1024 * 1024;

        private sealed class CustomType
        {
            public Type type;
            public byte code;
            public SerializeMethod serialize;
            public DeserializeMethod deserialize;
        }

        private static readonly object _customSync = new object();
        private static readonly Dictionary<byte, CustomType> _customByCode = new Dictionary<byte, CustomType>();
        private static readonly Dictionary<Type, CustomType> _customByType = new Dictionary<Type, CustomType>();

        internal static bool TryRegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
        {
            if (customType == null)
            {
                throw new ArgumentNullException("customType");
            }
            lock (_customSync)
            {
                if (_customByCode.ContainsKey(code) || _customByType.ContainsKey(customType))
                {
                    return false;
                }
                CustomType custom = new CustomType { type = customType, code = code, serialize = serializeMethod, deserialize = constructor };
                _customByCode[code] = custom;
                _customByType[customType] = custom;
                return true;
            }
        }

        private static CustomType CustomOf(Type type)
        {
            lock (_customSync)
            {
                CustomType custom;
                return _customByType.TryGetValue(type, out custom) ? custom : null;
            }
        }

        private static CustomType CustomOf(byte code)
        {
            lock (_customSync)
            {
                CustomType custom;
                return _customByCode.TryGetValue(code, out custom) ? custom : null;
            }
        }

        public static byte[] Serialize(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
                {
                    WriteTagged(writer, value);
                }
                return stream.ToArray();
            }
        }

        public static object Deserialize(byte[] data)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
            {
                object value = ReadTagged(reader);
                if (reader.BaseStream.Position != reader.BaseStream.Length)
                {
                    throw new InvalidDataException("Trailing bytes after an encoded value.");
                }
                return value;
            }
        }

        public static byte[] Frame(object[] message)
        {
            byte[] body = Serialize(message);
            if (body.Length > MaxFrameLength)
            {
                throw new InvalidDataException("A message is too long to send: " + body.Length + " bytes.");
            }
            byte[] frame = new byte[body.Length + 4];
            BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length);
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            return frame;
        }

        public static void WriteFrame(Stream stream, object[] message)
        {
            byte[] frame = Frame(message);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        public static object[] ReadFrame(Stream stream)
        {
            byte[] header = new byte[4];
            if (!ReadAll(stream, header, true))
            {
                return null;
            }
            int length = BinaryPrimitives.ReadInt32LittleEndian(header);
            if (length <= 0 || length > MaxFrameLength)
            {
                throw new InvalidDataException("Frame length out of range: " + length);
            }
            byte[] body = new byte[length];
            ReadAll(stream, body, false);
            object[] message = Deserialize(body) as object[];
            if (message == null || message.Length == 0 || !(message[0] is byte))
            {
                throw new InvalidDataException("A frame does not hold a message.");
            }
            return message;
        }

        private static bool ReadAll(Stream stream, byte[] buffer, bool endAllowed)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int count = stream.Read(buffer, read, buffer.Length - read);
                if (count == 0)
                {
                    if (read == 0 && endAllowed)
                    {
                        return false;
                    }
                    throw new EndOfStreamException("The connection closed inside a frame.");
                }
                read += count;
            }
            return true;
        }

        private static void WriteTagged(BinaryWriter writer, object value)
        {
            if (value == null)
            {
                writer.Write((byte)ValueTag.Null);
                return;
            }
            CustomTypeValue customValue = value as CustomTypeValue;
            if (customValue != null)
            {
                writer.Write((byte)ValueTag.Custom);
                writer.Write(customValue.Code);
                WriteCustomData(writer, customValue.Data);
                return;
            }
            CustomTypeArray customArray = value as CustomTypeArray;
            if (customArray != null)
            {
                writer.Write((byte)ValueTag.Array);
                writer.Write((byte)ValueTag.Custom);
                writer.Write(customArray.Code);
                writer.Write(customArray.Items != null);
                if (customArray.Items != null)
                {
                    writer.Write(customArray.Items.Length);
                    foreach (byte[] item in customArray.Items)
                    {
                        WriteCustomData(writer, item);
                    }
                }
                return;
            }
            Type type = value.GetType();
            WriteType(writer, type);
            WriteValue(writer, type, value);
        }

        private static void WriteCustomData(BinaryWriter writer, byte[] data)
        {
            writer.Write(data != null);
            if (data != null)
            {
                writer.Write(data.Length);
                writer.Write(data);
            }
        }

        private static object ReadTagged(BinaryReader reader)
        {
            Type type = ReadType(reader);
            return type == null ? null : ReadValue(reader, type);
        }

        private static ValueTag TagOf(Type type)
        {
            if (CustomOf(type) != null)
            {
                return ValueTag.Custom;
            }
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
            }
            if (type == typeof(object))
            {
                return ValueTag.Object;
            }
            if (typeof(Hashtable).IsAssignableFrom(type))
            {
                return ValueTag.Hashtable;
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return ValueTag.Array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                return ValueTag.Dictionary;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return ValueTag.Bool;
                case TypeCode.Byte: return ValueTag.Byte;
                case TypeCode.SByte: return ValueTag.SByte;
                case TypeCode.Int16: return ValueTag.Short;
                case TypeCode.UInt16: return ValueTag.UShort;
                case TypeCode.Int32: return ValueTag.Int;
                case TypeCode.UInt32: return ValueTag.UInt;
                case TypeCode.Int64: return ValueTag.Long;
                case TypeCode.UInt64: return ValueTag.ULong;
                case TypeCode.Single: return ValueTag.Float;
                case TypeCode.Double: return ValueTag.Double;
                case TypeCode.Char: return ValueTag.Char;
                case TypeCode.String: return ValueTag.String;
            }
            throw new NotSupportedException("The encoding does not carry values of type " + type.FullName);
        }

        private static void WriteType(BinaryWriter writer, Type type)
        {
            ValueTag tag = TagOf(type);
            writer.Write((byte)tag);
            if (tag == ValueTag.Custom)
            {
                writer.Write(CustomOf(type).code);
            }
            else if (tag == ValueTag.Array)
            {
                WriteType(writer, type.GetElementType());
            }
            else if (tag == ValueTag.Dictionary)
            {
                Type[] arguments = type.GetGenericArguments();
                WriteType(writer, arguments[0]);
                WriteType(writer, arguments[1]);
            }
        }

        private static Type ReadType(BinaryReader reader)
        {
            ValueTag tag = (ValueTag)reader.ReadByte();
            switch (tag)
            {
                case ValueTag.Null: return null;
                case ValueTag.Bool: return typeof(bool);
                case ValueTag.Byte: return typeof(byte);
                case ValueTag.SByte: return typeof(sbyte);
                case ValueTag.Short: return typeof(short);
                case ValueTag.UShort: return typeof(ushort);
                case ValueTag.Int: return typeof(int);
                case ValueTag.UInt: return typeof(uint);
                case ValueTag.Long: return typeof(long);
                case ValueTag.ULong: return typeof(ulong);
                case ValueTag.Float: return typeof(float);
                case ValueTag.Double: return typeof(double);
                case ValueTag.Char: return typeof(char);
                case ValueTag.String: return typeof(string);
                case ValueTag.Hashtable: return typeof(Hashtable);
                case ValueTag.Object: return typeof(object);
                case ValueTag.Custom:
                    CustomType custom = CustomOf(reader.ReadByte());
                    return custom != null ? custom.type : typeof(byte[]);
                case ValueTag.Array:
                    Type element = ReadType(reader) ?? throw new InvalidDataException("An array without an element type.");
                    return element.MakeArrayType();
                case ValueTag.Dictionary:
                    Type key = ReadType(reader) ?? throw new InvalidDataException("A dictionary without a key type.");
                    Type value = ReadType(reader) ?? throw new InvalidDataException("A dictionary without a value type.");
                    return typeof(Dictionary<,>).MakeGenericType(key, value);
            }
            throw new InvalidDataException("Unknown value tag " + (byte)tag);
        }

        private static void WriteValue(BinaryWriter writer, Type type, object value)
        {
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
                if (value != null)
                {
                    value = Convert.ChangeType(value, type);
                }
            }
            ValueTag tag = TagOf(type);
            if (tag == ValueTag.Object)
            {
                WriteTagged(writer, value);
                return;
            }
            if (tag == ValueTag.Custom)
            {
                CustomType custom = CustomOf(type);
                if (value != null && custom.serialize == null)
                {
                    throw new NotSupportedException("No serializer was registered for the custom type " + type.FullName);
                }
                WriteCustomData(writer, value == null ? null : custom.serialize(value));
                return;
            }
            if (!type.IsValueType)
            {
                writer.Write(value != null);
                if (value == null)
                {
                    return;
                }
            }
            switch (tag)
            {
                case ValueTag.Bool: writer.Write((bool)value); break;
                case ValueTag.Byte: writer.Write((byte)value); break;
                case ValueTag.SByte: writer.Write((sbyte)value); break;
                case ValueTag.Short: writer.Write((short)value); break;
                case ValueTag.UShort: writer.Write((ushort)value); break;
                case ValueTag.Int: writer.Write((int)value); break;
                case ValueTag.UInt: writer.Write((uint)value); break;
                case ValueTag.Long: writer.Write((long)value); break;
                case ValueTag.ULong: writer.Write((ulong)value); break;
                case ValueTag.Float: writer.Write((float)value); break;
                case ValueTag.Double: writer.Write((double)value); break;
                case ValueTag.Char: writer.Write((ushort)(char)value); break;
                case ValueTag.String: writer.Write((string)value); break;
                case ValueTag.Array: WriteArray(writer, type.GetElementType(), (Array)value); break;
                case ValueTag.Dictionary: WriteDictionary(writer, type.GetGenericArguments(), (IDictionary)value); break;
                case ValueTag.Hashtable: WriteHashtable(writer, (Hashtable)value); break;
            }
        }

        private static void WriteArray(BinaryWriter writer, Type elementType, Array array)
        {
            writer.Write(array.Length);
            if (elementType == typeof(byte))
            {
                writer.Write((byte[])array);
                return;
            }
            foreach (object element in array)
            {
                WriteValue(writer, elementType, element);
            }
        }

        private static void WriteDictionary(BinaryWriter writer, Type[] arguments, IDictionary dictionary)
        {
            writer.Write(dictionary.Count);
            foreach (DictionaryEntry entry in dictionary)
            {
                WriteValue(writer, arguments[0], entry.Key);
                WriteValue(writer, arguments[1], entry.Value);
            }
        }

        private static void WriteHashtable(BinaryWriter writer, Hashtable hashtable)
        {
            writer.Write(hashtable.Count);
            foreach (KeyValuePair<object, object> pair in (Dictionary<object, object>)hashtable)
            {
                WriteTagged(writer, pair.Key);
                WriteTagged(writer, pair.Value);
            }
        }

        private static object ReadValue(BinaryReader reader, Type type)
        {
            ValueTag tag = TagOf(type);
            if (tag == ValueTag.Object)
            {
                return ReadTagged(reader);
            }
            if (tag == ValueTag.Custom)
            {
                if (!reader.ReadBoolean())
                {
                    return null;
                }
                byte[] data = reader.ReadBytes(ReadCount(reader));
                CustomType custom = CustomOf(type);
                if (custom.deserialize == null)
                {
                    throw new InvalidDataException("No deserializer was registered for the custom type " + type.FullName);
                }
                return custom.deserialize(data);
            }
            if (!type.IsValueType && !reader.ReadBoolean())
            {
                return null;
            }
            switch (tag)
            {
                case ValueTag.Bool: return reader.ReadBoolean();
                case ValueTag.Byte: return reader.ReadByte();
                case ValueTag.SByte: return reader.ReadSByte();
                case ValueTag.Short: return reader.ReadInt16();
                case ValueTag.UShort: return reader.ReadUInt16();
                case ValueTag.Int: return reader.ReadInt32();
                case ValueTag.UInt: return reader.ReadUInt32();
                case ValueTag.Long: return reader.ReadInt64();
                case ValueTag.ULong: return reader.ReadUInt64();
                case ValueTag.Float: return reader.ReadSingle();
                case ValueTag.Double: return reader.ReadDouble();
                case ValueTag.Char: return (char)reader.ReadUInt16();
                case ValueTag.String: return reader.ReadString();
                case ValueTag.Array: return ReadArray(reader, type.GetElementType());
                case ValueTag.Dictionary: return ReadDictionary(reader, type);
                case ValueTag.Hashtable: return ReadHashtable(reader);
            }
            throw new InvalidDataException("Cannot read a value of type " + type.FullName);
        }

        private static int ReadCount(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            if (count < 0 || count > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                throw new InvalidDataException("Element count out of range: " + count);
            }
            return count;
        }

        private static Array ReadArray(BinaryReader reader, Type elementType)
        {
            int length = ReadCount(reader);
            if (elementType == typeof(byte))
            {
                return reader.ReadBytes(length);
            }
            Array array = Array.CreateInstance(elementType, length);
            for (int i = 0; i < length; i++)
            {
                array.SetValue(ReadValue(reader, elementType), i);
            }
            return array;
        }

        private static IDictionary ReadDictionary(BinaryReader reader, Type type)
        {
            Type[] arguments = type.GetGenericArguments();
            int count = ReadCount(reader);
            IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
            for (int i = 0; i < count; i++)
            {
                object key = ReadValue(reader, arguments[0]);
                dictionary[key ?? throw new InvalidDataException("A dictionary key is null.")] = ReadValue(reader, arguments[1]);
            }
            return dictionary;
        }

        private static Hashtable ReadHashtable(BinaryReader reader)
        {
            int count = ReadCount(reader);
            Hashtable hashtable = new Hashtable(count);
            for (int i = 0; i < count; i++)
            {
                object key = ReadTagged(reader);
                hashtable[key ?? throw new InvalidDataException("A hashtable key is null.")] = ReadTagged(reader);
            }
            return hashtable;
        }
    }
}
