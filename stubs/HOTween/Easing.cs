// Stand-in for HOTween's easing equations: maps a tween's linear progress to its eased progress.
using System;

namespace Holoville.HOTween
{
    internal static class Easing
    {
        internal static float Apply(EaseType ease, float t)
        {
            switch (ease)
            {
                case EaseType.Linear:
                    return t;
                case EaseType.EaseInSine:
                    return 1f - (float)Math.Cos(t * Math.PI * 0.5);
                case EaseType.EaseOutSine:
                    return (float)Math.Sin(t * Math.PI * 0.5);
                case EaseType.EaseInOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                default:
                    return t * (2f - t);
            }
        }
    }
}
