// Stand-in for the engine's AnimationState: the playback of one clip in an Animation, its time running with game time while it plays.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        private double _startTime;

        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
        }

        public AnimationClip clip { get; }

        public string name
        {
            get { return clip.name; }
        }

        public float length
        {
            get { return clip.length; }
        }

        public float speed { get; set; } = 1f;

        public float time
        {
            get { return IsRunning ? (float)((Time.CurrentTime - _startTime) * speed) : 0f; }
            set { _startTime = Time.CurrentTime - (speed == 0f ? 0.0 : value / speed); }
        }

        internal bool IsRunning { get; private set; }

        internal bool IsPlaying
        {
            get { return IsRunning && time < length; }
        }

        internal void Start()
        {
            IsRunning = true;
            _startTime = Time.CurrentTime;
        }

        internal void Halt()
        {
            IsRunning = false;
        }
    }
}
