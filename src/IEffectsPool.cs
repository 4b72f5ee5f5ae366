using System;

internal interface IEffectsPool
{
    string GetAddress();

    int GetPort();

    string GetClientId();

    string jvx();

    DateTime jwd();
}
