// Stand-in for DOTween's TweenSettingsExtensions: building a sequence by appending tweens and callbacks at its end.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s == null || t == null || !s.IsActive)
            {
                return s;
            }
            s.AppendTween(t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s == null || callback == null || !s.IsActive)
            {
                return s;
            }
            s.AppendCallbackAtEnd(callback);
            return s;
        }
    }
}
