// Stand-in for the engine's Animator: state machine animation, kept as the state last played and its start point; no poses are computed.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal string CurrentState { get; private set; }

        internal float StartNormalizedTime { get; private set; }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            CurrentState = stateName;
            StartNormalizedTime = normalizedTime;
        }
    }
}
