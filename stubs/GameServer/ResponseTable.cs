// Stand-in for the game's server: the response parameters kept per operation code in responses.json, read into the typed values that the client's parsers cast to (a custom type as {"custom <code>": base64} or {"custom <code>[]": [base64, ...]}; {"request": <code>} for the value of the request's own parameter <code>, in an answer or in an event sent after it; "return": <code> in an operation's entry for the return code of its answer, success (0) when there is none; {"host of": "BATTLE_SERVER_ADDRESS"} and {"port of": ...} for the parts of that setting).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using ExitGames.Client.Photon;
using Photon.Enums;

public sealed class ResponseTable
{
    private const string CustomTypePrefix = "custom ";

    private const string RequestParameterName = "request";

    private const string SettingHostName = "host of";

    private const string SettingPortName = "port of";

    private const string ReturnCodeName = "return";

    private static readonly Dictionary<byte, object> _noParameters = new Dictionary<byte, object>();

    private readonly Dictionary<byte, Dictionary<byte, object>> _responses;

    private readonly Dictionary<string, ResponseTable> _applications;

    private readonly Dictionary<byte, Dictionary<byte, Dictionary<byte, object>>> _events;

    private readonly Dictionary<byte, short> _returnCodes;

    private ResponseTable(Dictionary<byte, Dictionary<byte, object>> responses, Dictionary<string, ResponseTable> applications, Dictionary<byte, Dictionary<byte, Dictionary<byte, object>>> events, Dictionary<byte, short> returnCodes)
    {
        _responses = responses;
        _applications = applications;
        _events = events;
        _returnCodes = returnCodes;
    }

    public IEnumerable<byte> OperationCodes
    {
        get { return _responses.Keys; }
    }

    public static ResponseTable Load(string path)
    {
        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
        {
            return Parse(document.RootElement, path);
        }
    }

    public static ResponseTable Parse(JsonElement root, string source)
    {
        if (root.ValueKind != JsonValueKind.Object)
        {
            throw new InvalidDataException(source + ": expected an object of operation codes.");
        }
        Dictionary<byte, Dictionary<byte, object>> responses = new Dictionary<byte, Dictionary<byte, object>>();
        Dictionary<string, ResponseTable> applications = new Dictionary<string, ResponseTable>();
        Dictionary<byte, Dictionary<byte, Dictionary<byte, object>>> events = new Dictionary<byte, Dictionary<byte, Dictionary<byte, object>>>();
        Dictionary<byte, short> returnCodes = new Dictionary<byte, short>();
        foreach (JsonProperty operation in root.EnumerateObject())
        {
            byte ignored;
            if (operation.Name.EndsWith(" events", StringComparison.Ordinal))
            {
                string eventsWhere = source + ": " + operation.Name;
                events[ParseCode(operation.Name.Substring(0, operation.Name.Length - 7), eventsWhere)] = Parse(operation.Value, eventsWhere)._responses;
                continue;
            }
            if (!byte.TryParse(operation.Name, NumberStyles.None, CultureInfo.InvariantCulture, out ignored))
            {
                applications[operation.Name] = Parse(operation.Value, source + ": application " + operation.Name);
                continue;
            }
            string where = source + ": operation " + operation.Name;
            byte code = ParseCode(operation.Name, where);
            if (operation.Value.ValueKind != JsonValueKind.Object)
            {
                throw new InvalidDataException(where + ": expected an object of parameters.");
            }
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            foreach (JsonProperty parameter in operation.Value.EnumerateObject())
            {
                if (parameter.Name == ReturnCodeName)
                {
                    returnCodes[code] = (short)ParseScalar(parameter.Value.GetRawText(), typeof(short));
                    continue;
                }
                string parameterWhere = where + ", parameter " + parameter.Name;
                parameters[ParseCode(parameter.Name, parameterWhere)] = ToValue(parameter.Value, typeof(object), parameterWhere);
            }
            responses[code] = parameters;
        }
        return new ResponseTable(responses, applications, events, returnCodes);
    }

    public ResponseTable For(string application)
    {
        ResponseTable table;
        return application != null && _applications.TryGetValue(application, out table) ? table : this;
    }

    public Dictionary<byte, object> ParametersFor(byte operationCode)
    {
        Dictionary<byte, object> parameters;
        return _responses.TryGetValue(operationCode, out parameters) ? parameters : _noParameters;
    }

    public short ReturnCodeFor(byte operationCode)
    {
        short returnCode;
        return _returnCodes.TryGetValue(operationCode, out returnCode) ? returnCode : (short)0;
    }

    public Dictionary<byte, object> AnswerTo(byte operationCode, Dictionary<byte, object> request)
    {
        return Resolve(ParametersFor(operationCode), request);
    }

    public Dictionary<byte, Dictionary<byte, object>> EventsAfter(byte operationCode, Dictionary<byte, object> request)
    {
        Dictionary<byte, Dictionary<byte, object>> sent = new Dictionary<byte, Dictionary<byte, object>>();
        Dictionary<byte, Dictionary<byte, object>> events;
        if (_events.TryGetValue(operationCode, out events))
        {
            foreach (KeyValuePair<byte, Dictionary<byte, object>> entry in events)
            {
                sent[entry.Key] = Resolve(entry.Value, request);
            }
        }
        return sent;
    }

    private static Dictionary<byte, object> Resolve(Dictionary<byte, object> parameters, Dictionary<byte, object> request)
    {
        Dictionary<byte, object> resolved = new Dictionary<byte, object>();
        foreach (KeyValuePair<byte, object> parameter in parameters)
        {
            RequestParameter echoed = parameter.Value as RequestParameter;
            object value;
            resolved[parameter.Key] = echoed == null ? parameter.Value : request != null && request.TryGetValue(echoed.Code, out value) ? value : null;
        }
        return resolved;
    }

    private static byte ParseCode(string text, string where)
    {
        byte code;
        if (!byte.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out code))
        {
            throw new InvalidDataException(where + ": a code must be a number from 0 to 255.");
        }
        return code;
    }

    private static object ToValue(JsonElement element, Type type, string where)
    {
        if (type == typeof(object))
        {
            return ToPlainValue(element, where);
        }
        if (element.ValueKind == JsonValueKind.Null)
        {
            if (type.IsValueType)
            {
                throw new InvalidDataException(where + ": null is not a " + type.Name + ".");
            }
            return null;
        }
        try
        {
            if (type == typeof(string))
            {
                return element.GetString();
            }
            if (type == typeof(bool))
            {
                return element.GetBoolean();
            }
            if (type.IsPrimitive)
            {
                return ParseScalar(element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText(), type);
            }
            if (type == typeof(Hashtable))
            {
                return ToHashtable(element, where);
            }
            if (type.IsArray)
            {
                return ToArray(element, type.GetElementType(), where);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                return ToDictionary(element, type, where);
            }
        }
        catch (Exception exception) when (exception is FormatException || exception is InvalidOperationException || exception is InvalidCastException || exception is OverflowException)
        {
            throw new InvalidDataException(where + ": " + element.GetRawText() + " is not a " + type.Name + ".", exception);
        }
        throw new InvalidDataException(where + ": cannot make a " + type.Name + ".");
    }

    internal static object ToPlainValue(JsonElement element, string where)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Null:
                return null;
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                int intValue;
                long longValue;
                if (element.TryGetInt32(out intValue))
                {
                    return intValue;
                }
                if (element.TryGetInt64(out longValue))
                {
                    return longValue;
                }
                return element.GetDouble();
            case JsonValueKind.Object:
                JsonProperty typed = default(JsonProperty);
                int count = 0;
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    typed = property;
                    count++;
                }
                if (count != 1)
                {
                    throw new InvalidDataException(where + ": an object value must have one property naming its type, e.g. {\"long\": 5}.");
                }
                if (typed.Name == RequestParameterName)
                {
                    return new RequestParameter(ParseCode(typed.Value.GetRawText(), where + " (" + typed.Name + ")"));
                }
                if (typed.Name == SettingHostName || typed.Name == SettingPortName)
                {
                    return ToSettingPart(typed, where);
                }
                if (typed.Name.StartsWith(CustomTypePrefix, StringComparison.Ordinal))
                {
                    return ToCustomValue(typed, where);
                }
                return ToValue(typed.Value, TypeExpression.Parse(typed.Name, where), where + " (" + typed.Name + ")");
        }
        throw new InvalidDataException(where + ": an untyped array; write it as {\"int[]\": [...]} or {\"object[]\": [...]}.");
    }

    private static object ToSettingPart(JsonProperty typed, string where)
    {
        if (typed.Value.ValueKind != JsonValueKind.String || typed.Value.GetString() != BattleServerSetting.VariableName)
        {
            throw new InvalidDataException(where + ": no setting " + typed.Value.GetRawText() + "; the data names " + BattleServerSetting.VariableName + ".");
        }
        System.Net.IPEndPoint endPoint = BattleServerSetting.EndPoint;
        return typed.Name == SettingHostName ? (object)endPoint.Address.ToString() : endPoint.Port;
    }

    private static object ToCustomValue(JsonProperty typed, string where)
    {
        string name = typed.Name.Substring(CustomTypePrefix.Length).Trim();
        bool isArray = name.EndsWith("[]", StringComparison.Ordinal);
        if (isArray)
        {
            name = name.Substring(0, name.Length - 2).TrimEnd();
        }
        where = where + " (" + typed.Name + ")";
        byte code = ParseCode(name, where);
        try
        {
            if (!isArray)
            {
                return new CustomTypeValue(code, Convert.FromBase64String(typed.Value.GetString()));
            }
            if (typed.Value.ValueKind != JsonValueKind.Array)
            {
                throw new InvalidDataException(where + ": expected a JSON array of base64 strings.");
            }
            List<byte[]> items = new List<byte[]>();
            foreach (JsonElement item in typed.Value.EnumerateArray())
            {
                items.Add(Convert.FromBase64String(item.GetString()));
            }
            return new CustomTypeArray(code, items.ToArray());
        }
        catch (Exception exception) when (exception is FormatException || exception is InvalidOperationException)
        {
            throw new InvalidDataException(where + ": a custom-typed value is written in base64, e.g. {\"custom 0\": \"AwFhbm4=\"}.", exception);
        }
    }

    private static Array ToArray(JsonElement element, Type elementType, string where)
    {
        if (elementType == typeof(byte) && element.ValueKind == JsonValueKind.String)
        {
            return Convert.FromBase64String(element.GetString());
        }
        if (element.ValueKind != JsonValueKind.Array)
        {
            throw new InvalidDataException(where + ": expected a JSON array.");
        }
        Array array = Array.CreateInstance(elementType, element.GetArrayLength());
        int index = 0;
        foreach (JsonElement item in element.EnumerateArray())
        {
            array.SetValue(ToValue(item, elementType, where + "[" + index + "]"), index);
            index++;
        }
        return array;
    }

    private static System.Collections.IDictionary ToDictionary(JsonElement element, Type type, string where)
    {
        if (element.ValueKind != JsonValueKind.Object)
        {
            throw new InvalidDataException(where + ": expected a JSON object.");
        }
        Type[] arguments = type.GetGenericArguments();
        System.Collections.IDictionary dictionary = (System.Collections.IDictionary)Activator.CreateInstance(type);
        foreach (JsonProperty property in element.EnumerateObject())
        {
            string entryWhere = where + "." + property.Name;
            object key;
            try
            {
                key = arguments[0] == typeof(object) ? ToKey(property.Name) : arguments[0] == typeof(string) ? property.Name : ParseScalar(property.Name, arguments[0]);
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException)
            {
                throw new InvalidDataException(entryWhere + ": the key is not a " + arguments[0].Name + ".", exception);
            }
            dictionary[key] = ToValue(property.Value, arguments[1], entryWhere);
        }
        return dictionary;
    }

    private static Hashtable ToHashtable(JsonElement element, string where)
    {
        if (element.ValueKind != JsonValueKind.Object)
        {
            throw new InvalidDataException(where + ": expected a JSON object.");
        }
        Hashtable hashtable = new Hashtable();
        foreach (JsonProperty property in element.EnumerateObject())
        {
            hashtable[ToKey(property.Name)] = ToValue(property.Value, typeof(object), where + "." + property.Name);
        }
        return hashtable;
    }

    private static object ToKey(string name)
    {
        int colon = name.IndexOf(':');
        if (colon > 0)
        {
            Type type = TypeExpression.Primitive(name.Substring(0, colon));
            if (type != null && type.IsPrimitive)
            {
                return ParseScalar(name.Substring(colon + 1), type);
            }
        }
        return name;
    }

    private static object ParseScalar(string text, Type type)
    {
        if (type == typeof(bool))
        {
            return bool.Parse(text);
        }
        if (type == typeof(char))
        {
            return char.Parse(text);
        }
        if (type == typeof(float))
        {
            return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        if (type == typeof(double))
        {
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        if (!type.IsPrimitive)
        {
            throw new InvalidCastException("Not a primitive type: " + type.Name);
        }
        decimal number = decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        if (decimal.Truncate(number) != number)
        {
            throw new FormatException(text + " is not a whole number.");
        }
        return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
    }
}
