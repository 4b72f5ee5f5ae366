using System;

internal abstract class ly
{
    public abstract IntPtr GetHandle();

    public abstract string[] __n0bbd72b4e2f81fe978d2f126();
}
