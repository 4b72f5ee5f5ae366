// Stand-in for DOTween's Tween: the common part of tweeners and sequences, advanced by the frame loop from its start to its duration, then completed and killed.
namespace DG.Tweening
{
    public abstract class Tween
    {
        private float _elapsed;
        private bool _started;

        internal Tween()
        {
        }

        internal Sequence Parent { get; set; }

        internal bool IsActive { get; private set; } = true;

        internal bool IsComplete { get; private set; }

        internal abstract float Duration { get; }

        internal void Advance(float deltaTime)
        {
            if (!IsActive || IsComplete)
            {
                return;
            }
            Goto(_elapsed + deltaTime);
            if (IsComplete)
            {
                MarkKilled();
            }
        }

        internal void Goto(float position)
        {
            if (IsComplete)
            {
                return;
            }
            if (!_started)
            {
                _started = true;
                Startup();
            }
            float duration = Duration;
            _elapsed = position < duration ? position : duration;
            ApplyAt(_elapsed);
            if (position >= duration)
            {
                IsComplete = true;
            }
        }

        internal void Complete()
        {
            Goto(Duration);
        }

        internal void MarkKilled()
        {
            IsActive = false;
        }

        protected abstract void Startup();

        protected abstract void ApplyAt(float position);
    }
}
