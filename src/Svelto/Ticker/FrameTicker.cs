using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

namespace Svelto.Ticker
{
    public sealed class FrameTicker : ITicker
    {
        public FrameTicker()
        {
            GameObject host = new GameObject("FrameTicker");
            host.hideFlags = HideFlags.HideInHierarchy;
            TickBehaviour behaviour = host.AddComponent<TickBehaviour>();
            behaviour.Attach(this);
        }

        public void Add(ITickableBase tickable)
        {
            if (tickable == null)
            {
                return;
            }

            AddTo(_tickables, tickable as ITickable);
            AddTo(_lateTickables, tickable as ILateTickable);
            AddTo(_physicallyTickables, tickable as IPhysicallyTickable);
            AddTo(_endOfFrameTickables, tickable as IEndOfFrameTickable);

            IIntervaledTickable intervaledTickable = tickable as IIntervaledTickable;

            if (intervaledTickable != null && _intervaledElapsed.ContainsKey(intervaledTickable) == false)
            {
                _intervaledElapsed.Add(intervaledTickable, 0f);
                _intervaledTickables.Add(intervaledTickable);
            }
        }

        public void Remove(ITickableBase tickable)
        {
            if (tickable == null)
            {
                return;
            }

            RemoveFrom(_tickables, tickable as ITickable);
            RemoveFrom(_lateTickables, tickable as ILateTickable);
            RemoveFrom(_physicallyTickables, tickable as IPhysicallyTickable);
            RemoveFrom(_endOfFrameTickables, tickable as IEndOfFrameTickable);

            IIntervaledTickable intervaledTickable = tickable as IIntervaledTickable;

            if (intervaledTickable != null && _intervaledElapsed.Remove(intervaledTickable))
            {
                _intervaledTickables.Remove(intervaledTickable);
            }
        }

        internal void Tick(float deltaSec)
        {
            ITickable[] tickables = _tickables.ToArray();

            for (int i = 0; i < tickables.Length; i++)
            {
                tickables[i].Tick(deltaSec);
            }

            IIntervaledTickable[] intervaledTickables = _intervaledTickables.ToArray();

            for (int i = 0; i < intervaledTickables.Length; i++)
            {
                IIntervaledTickable intervaledTickable = intervaledTickables[i];
                float elapsed;

                if (_intervaledElapsed.TryGetValue(intervaledTickable, out elapsed) == false)
                {
                    continue;
                }

                elapsed += deltaSec;

                if (elapsed >= IntervalSec)
                {
                    elapsed -= IntervalSec;
                    _intervaledElapsed[intervaledTickable] = elapsed;
                    intervaledTickable.IntervaledTick();
                }
                else
                {
                    _intervaledElapsed[intervaledTickable] = elapsed;
                }
            }
        }

        internal void LateTick(float deltaSec)
        {
            ILateTickable[] tickables = _lateTickables.ToArray();

            for (int i = 0; i < tickables.Length; i++)
            {
                tickables[i].LateTick(deltaSec);
            }
        }

        internal void PhysicsTick(float deltaSec)
        {
            IPhysicallyTickable[] tickables = _physicallyTickables.ToArray();

            for (int i = 0; i < tickables.Length; i++)
            {
                tickables[i].PhysicsTick(deltaSec);
            }
        }

        internal void EndOfFrameTick(float deltaSec)
        {
            IEndOfFrameTickable[] tickables = _endOfFrameTickables.ToArray();

            for (int i = 0; i < tickables.Length; i++)
            {
                tickables[i].EndOfFrameTick(deltaSec);
            }
        }

        static void AddTo<T>(FasterList<T> tickables, T tickable) where T : class
        {
            if (tickable != null && tickables.Contains(tickable) == false)
            {
                tickables.Add(tickable);
            }
        }

        static void RemoveFrom<T>(FasterList<T> tickables, T tickable) where T : class
        {
            if (tickable != null)
            {
                tickables.Remove(tickable);
            }
        }

        const float IntervalSec = 1f;

        readonly FasterList<ITickable> _tickables = new FasterList<ITickable>();
        readonly FasterList<ILateTickable> _lateTickables = new FasterList<ILateTickable>();
        readonly FasterList<IPhysicallyTickable> _physicallyTickables = new FasterList<IPhysicallyTickable>();
        readonly FasterList<IEndOfFrameTickable> _endOfFrameTickables = new FasterList<IEndOfFrameTickable>();
        readonly FasterList<IIntervaledTickable> _intervaledTickables = new FasterList<IIntervaledTickable>();
        readonly Dictionary<IIntervaledTickable, float> _intervaledElapsed = new Dictionary<IIntervaledTickable, float>();
    }
}
