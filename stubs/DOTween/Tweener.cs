// Stand-in for DOTween's Tweener: a float tween that reads its start through a getter when it starts and writes each frame's eased value through a setter.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public sealed class Tweener : Tween
    {
        private readonly DOGetter<float> _getter;
        private readonly DOSetter<float> _setter;
        private readonly float _endValue;
        private readonly float _duration;
        private float _startValue;

        internal Tweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _duration = duration < 0f ? 0f : duration;
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        protected override void Startup()
        {
            _startValue = _getter();
        }

        protected override void ApplyAt(float position)
        {
            float t = _duration <= 0f ? 1f : position / _duration;
            float eased = t * (2f - t);
            _setter(_startValue + (_endValue - _startValue) * eased);
        }
    }
}
