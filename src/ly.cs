using System;

internal abstract class ly
{
    public abstract IntPtr __n47dd8b3777552ad9db63a6f0();

    public abstract string[] __n0bbd72b4e2f81fe978d2f126();
}
