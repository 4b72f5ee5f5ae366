// Stand-in for DOTween's DOTween: creates tweens and sequences and hands them to the frame loop, which starts them on the next frame.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            DOTweenComponent.Register(sequence);
            return sequence;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            Tweener tweener = new Tweener(getter, setter, endValue, duration);
            DOTweenComponent.Register(tweener);
            return tweener;
        }
    }
}
