// Stand-in for DOTween's TweenExtensions: controlling a tween once it exists (Kill, optionally completing it first; a null tween is ignored).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.IsActive)
            {
                return;
            }
            if (complete)
            {
                t.Complete();
            }
            t.MarkKilled();
        }
    }
}
