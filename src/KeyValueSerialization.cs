/*
 * Serializable key-value pair struct whose fields are public for serializers.
 */
using System;

[Serializable]
public struct KeyValueSerialization<TKey, TVal>
{
    public TKey       Key;
    public TVal       Value;
}
