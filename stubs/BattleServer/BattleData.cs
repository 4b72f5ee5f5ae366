// Stand-in for the battle server: the remote calls kept in battle.json for the client's connection ("connect") and for each event code that the client sends, an event as {"event": <code>, "data": [typed values]} and machine data as {"machine": [typed values]}, the values written in the game server stand-in's typed form and serialized in order as the client's packets read them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

public sealed class BattleData
{
    public const string ConnectKey = "connect";

    private static readonly object[][] _nothing = new object[0][];

    private readonly Dictionary<string, object[][]> _calls;

    private BattleData(Dictionary<string, object[][]> calls)
    {
        _calls = calls;
    }

    public static BattleData Load(string path)
    {
        Dictionary<string, object[][]> calls = new Dictionary<string, object[][]>();
        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
        {
            if (document.RootElement.ValueKind != JsonValueKind.Object)
            {
                throw new InvalidDataException(path + ": expected an object of client event codes.");
            }
            foreach (JsonProperty trigger in document.RootElement.EnumerateObject())
            {
                string where = path + ": " + trigger.Name;
                if (trigger.Value.ValueKind != JsonValueKind.Array)
                {
                    throw new InvalidDataException(where + ": expected an array of events and machine data.");
                }
                List<object[]> sent = new List<object[]>();
                foreach (JsonElement call in trigger.Value.EnumerateArray())
                {
                    sent.Add(ToCall(call, where + "[" + sent.Count + "]"));
                }
                calls[trigger.Name] = sent.ToArray();
            }
        }
        return new BattleData(calls);
    }

    public object[][] CallsAfter(string trigger)
    {
        object[][] calls;
        return _calls.TryGetValue(trigger, out calls) ? calls : _nothing;
    }

    private static object[] ToCall(JsonElement call, string where)
    {
        JsonElement code;
        JsonElement data;
        if (call.ValueKind == JsonValueKind.Object && call.TryGetProperty("event", out code) && call.TryGetProperty("data", out data))
        {
            return new object[] { "ReceiveEventFromServer", code.GetInt32(), Serialize(data, where + ".data") };
        }
        if (call.ValueKind == JsonValueKind.Object && call.TryGetProperty("machine", out data))
        {
            return new object[] { "ReceiveIndividualMachineDataFromServer", Serialize(data, where + ".machine") };
        }
        throw new InvalidDataException(where + ": expected {\"event\": <code>, \"data\": [...]} or {\"machine\": [...]}.");
    }

    private static string Serialize(JsonElement values, string where)
    {
        if (values.ValueKind != JsonValueKind.Array)
        {
            throw new InvalidDataException(where + ": expected an array of typed values.");
        }
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
            {
                int index = 0;
                foreach (JsonElement value in values.EnumerateArray())
                {
                    string valueWhere = where + "[" + index++ + "]";
                    Write(writer, ResponseTable.ToPlainValue(value, valueWhere), valueWhere);
                }
            }
            return Convert.ToBase64String(stream.ToArray());
        }
    }

    private static void Write(BinaryWriter writer, object value, string where)
    {
        Array array = value as Array;
        if (array != null)
        {
            foreach (object item in array)
            {
                Write(writer, item, where);
            }
            return;
        }
        switch (Convert.GetTypeCode(value))
        {
            case TypeCode.Boolean: writer.Write((bool)value); break;
            case TypeCode.Byte: writer.Write((byte)value); break;
            case TypeCode.SByte: writer.Write((sbyte)value); break;
            case TypeCode.Int16: writer.Write((short)value); break;
            case TypeCode.UInt16: writer.Write((ushort)value); break;
            case TypeCode.Int32: writer.Write((int)value); break;
            case TypeCode.UInt32: writer.Write((uint)value); break;
            case TypeCode.Int64: writer.Write((long)value); break;
            case TypeCode.UInt64: writer.Write((ulong)value); break;
            case TypeCode.Single: writer.Write((float)value); break;
            case TypeCode.Double: writer.Write((double)value); break;
            case TypeCode.Char: writer.Write((char)value); break;
            case TypeCode.String: writer.Write((string)value); break;
            default: throw new InvalidDataException(where + ": a packet holds numbers, flags, strings and arrays of them, not " + value + ".");
        }
    }
}
