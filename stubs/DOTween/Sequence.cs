// Stand-in for DOTween's Sequence: tweens and callbacks placed one after another on a timeline that plays as a whole.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<Entry> _entries = new List<Entry>();
        private float _duration;

        internal Sequence()
        {
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        internal void AppendTween(Tween tween)
        {
            tween.Parent = this;
            _entries.Add(new Entry(_duration, tween, null));
            _duration += tween.Duration;
        }

        internal void AppendCallbackAtEnd(TweenCallback callback)
        {
            _entries.Add(new Entry(_duration, null, callback));
        }

        protected override void Startup()
        {
        }

        protected override void ApplyAt(float position)
        {
            for (int i = 0; i < _entries.Count; i++)
            {
                Entry entry = _entries[i];
                if (entry.Start > position)
                {
                    break;
                }
                if (entry.Tween != null)
                {
                    entry.Tween.Goto(position - entry.Start);
                }
                else if (!entry.Fired)
                {
                    entry.Fired = true;
                    entry.Callback?.Invoke();
                }
            }
        }

        private sealed class Entry
        {
            public Entry(float start, Tween tween, TweenCallback callback)
            {
                Start = start;
                Tween = tween;
                Callback = callback;
            }

            public float Start { get; }

            public Tween Tween { get; }

            public TweenCallback Callback { get; }

            public bool Fired { get; set; }
        }
    }
}
