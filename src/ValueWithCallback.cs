/*
 * Mutable struct pairing a uint value with an Action<uint> callback; setting the value does not
 * invoke the callback.
 */
using System;
internal struct ValueWithCallback
{
    private uint _value;
    private Action<uint> _callback;
    public uint GetValue()
    {
        return _value;
    }
    public void SetValue(uint value)
    {
        _value = value;
    }
    public Action<uint> GetCallback()
    {
        return _callback;
    }
    public void SetCallback(Action<uint> value)
    {
        _callback = value;
    }
}
