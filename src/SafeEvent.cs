using System;

public static class SafeEvent
{
    public static void SafeRaise(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }
}
