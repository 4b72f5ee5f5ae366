// Stand-in for HOTween's Sequence: tweens placed one after another on a timeline; created paused, it plays, loops and restarts as a whole.
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public class Sequence : ABSTweenComponent
    {
        private readonly List<KeyValuePair<float, ABSTweenComponent>> _items = new List<KeyValuePair<float, ABSTweenComponent>>();
        private float _duration;

        public Sequence(SequenceParms p_parms)
        {
            SetPaused(true);
            Completed = p_parms?.Completed;
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        public float Append(ABSTweenComponent p_twMember)
        {
            p_twMember.Parent = this;
            _items.Add(new KeyValuePair<float, ABSTweenComponent>(_duration, p_twMember));
            _duration += p_twMember.Duration;
            return _duration;
        }

        protected override void Startup()
        {
        }

        protected override void ApplyAt(float position)
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                float start = _items[i].Key;
                ABSTweenComponent item = _items[i].Value;
                if (position < start && item.HasStarted)
                {
                    item.ApplyLocal(0f);
                }
            }
            for (int i = 0; i < _items.Count; i++)
            {
                float start = _items[i].Key;
                ABSTweenComponent item = _items[i].Value;
                if (position >= start)
                {
                    float local = position - start;
                    item.ApplyLocal(local < item.Duration ? local : item.Duration);
                }
            }
        }
    }
}
