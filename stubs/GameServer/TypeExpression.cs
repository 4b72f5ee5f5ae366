// Stand-in for the game's server: reads the type names written in responses.json ("long", "byte[]", "Hashtable", "Dictionary<string,Hashtable>", ...) into the types of the values it answers with.
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;

internal static class TypeExpression
{
    private static readonly Dictionary<string, Type> _names = new Dictionary<string, Type>
    {
        { "bool", typeof(bool) },
        { "byte", typeof(byte) },
        { "sbyte", typeof(sbyte) },
        { "short", typeof(short) },
        { "ushort", typeof(ushort) },
        { "int", typeof(int) },
        { "uint", typeof(uint) },
        { "long", typeof(long) },
        { "ulong", typeof(ulong) },
        { "float", typeof(float) },
        { "double", typeof(double) },
        { "char", typeof(char) },
        { "string", typeof(string) },
        { "object", typeof(object) },
        { "Hashtable", typeof(Hashtable) }
    };

    public static Type Primitive(string name)
    {
        Type type;
        return _names.TryGetValue(name.Trim(), out type) ? type : null;
    }

    public static Type Parse(string text, string where)
    {
        int position = 0;
        Type type = ParseType(text, ref position, where);
        SkipSpaces(text, ref position);
        if (position != text.Length)
        {
            throw new InvalidDataException(where + ": unexpected '" + text.Substring(position) + "' in type '" + text + "'.");
        }
        return type;
    }

    private static Type ParseType(string text, ref int position, string where)
    {
        SkipSpaces(text, ref position);
        int start = position;
        while (position < text.Length && char.IsLetter(text[position]))
        {
            position++;
        }
        string name = text.Substring(start, position - start);
        Type type;
        if (name == "Dictionary")
        {
            Expect(text, ref position, '<', where);
            Type key = ParseType(text, ref position, where);
            Expect(text, ref position, ',', where);
            Type value = ParseType(text, ref position, where);
            Expect(text, ref position, '>', where);
            type = typeof(Dictionary<,>).MakeGenericType(key, value);
        }
        else
        {
            type = Primitive(name);
            if (type == null)
            {
                throw new InvalidDataException(where + ": unknown type '" + name + "' in '" + text + "'.");
            }
        }
        while (true)
        {
            SkipSpaces(text, ref position);
            if (position + 1 < text.Length && text[position] == '[' && text[position + 1] == ']')
            {
                position += 2;
                type = type.MakeArrayType();
            }
            else
            {
                return type;
            }
        }
    }

    private static void Expect(string text, ref int position, char expected, string where)
    {
        SkipSpaces(text, ref position);
        if (position >= text.Length || text[position] != expected)
        {
            throw new InvalidDataException(where + ": expected '" + expected + "' in type '" + text + "'.");
        }
        position++;
    }

    private static void SkipSpaces(string text, ref int position)
    {
        while (position < text.Length && char.IsWhiteSpace(text[position]))
        {
            position++;
        }
    }
}
