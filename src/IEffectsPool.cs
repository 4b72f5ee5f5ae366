using System;

internal interface IEffectsPool
{
    string GetAddress();

    int GetPort();

    string GetClientId();

    string GetGameGuid();

    DateTime GetServerSetTime();
}
