// Stand-in for the engine's AnimationCurve: keys evaluated by cubic Hermite interpolation, clamped outside the key range.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationCurve
    {
        private readonly List<Keyframe> _keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null)
            {
                _keys.AddRange(keys);
                SortKeys();
            }
        }

        public Keyframe[] keys
        {
            get { return _keys.ToArray(); }
            set
            {
                _keys.Clear();
                if (value != null)
                {
                    _keys.AddRange(value);
                }
                SortKeys();
            }
        }

        public float Evaluate(float time)
        {
            int count = _keys.Count;
            if (count == 0)
            {
                return 0f;
            }
            if (count == 1 || time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            if (time >= _keys[count - 1].time)
            {
                return _keys[count - 1].value;
            }
            int index = 0;
            while (index < count - 2 && time >= _keys[index + 1].time)
            {
                index++;
            }
            Keyframe k0 = _keys[index];
            Keyframe k1 = _keys[index + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k0.value;
            }
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        private void SortKeys()
        {
            _keys.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }
}
