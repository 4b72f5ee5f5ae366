// Stand-in for the engine's legacy Animation: plays named clips in game time and reports which still play; clips it does not hold are taken as empty (length 0).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        private AnimationClip _clip;

        public AnimationClip clip
        {
            get
            {
                if (_clip == null)
                {
                    _clip = new AnimationClip { name = name };
                }
                return _clip;
            }
            set { _clip = value; }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in _states.Values)
                {
                    if (state.IsPlaying)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public AnimationState this[string name]
        {
            get { return State(name); }
        }

        public bool Play()
        {
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            foreach (AnimationState other in _states.Values)
            {
                other.Halt();
            }
            State(animation).Start();
            return true;
        }

        public bool IsPlaying(string name)
        {
            AnimationState state;
            return _states.TryGetValue(name ?? string.Empty, out state) && state.IsPlaying;
        }

        private AnimationState State(string name)
        {
            string key = name ?? string.Empty;
            AnimationState state;
            if (!_states.TryGetValue(key, out state))
            {
                AnimationClip source = _clip != null && _clip.name == key ? _clip : new AnimationClip { name = key };
                state = new AnimationState(source);
                _states[key] = state;
            }
            return state;
        }
    }
}
