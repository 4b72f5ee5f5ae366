using System;

public static class AudioFabricEvent
{
    public static readonly string[] StringEvents = Enum.GetNames(typeof(AudioFabricGameEvents));

    public static string Name(AudioFabricGameEvents gameEvent)
    {
        return StringEvents[(int)gameEvent];
    }
}
