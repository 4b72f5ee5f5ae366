// Stand-in for the engine's ParticleSystem: a particle effect kept as its play state, simulated time and start settings, optionally with the systems below it; no particles are simulated.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool _playing;

        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);

        public float startSpeed { get; set; } = 5f;

        public float startLifetime { get; set; } = 5f;

        internal float SimulatedTime { get; private set; }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            Each(withChildren, system => system._playing = true);
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            Each(withChildren, system => system._playing = false);
        }

        public void Clear(bool withChildren)
        {
            Each(withChildren, system => system.SimulatedTime = 0f);
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            Each(withChildren, system => system.SimulatedTime = restart ? t : system.SimulatedTime + t);
        }

        public bool IsAlive(bool withChildren)
        {
            bool alive = false;
            Each(withChildren, system => alive |= system._playing);
            return alive;
        }

        private void Each(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren)
            {
                action(this);
                return;
            }
            foreach (ParticleSystem system in gameObject.GetComponentsInChildren<ParticleSystem>(true))
            {
                action(system);
            }
        }
    }
}
