// Stand-in for the engine's coroutine runner: steps each coroutine until it yields, and resumes it when its wait is over.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class CoroutineScheduler
    {
        private static readonly List<Coroutine> _live = new List<Coroutine>();
        private static readonly List<Coroutine> _snapshot = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            owner.Coroutines.Add(coroutine);
            _live.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(Coroutine coroutine)
        {
            if (coroutine == null || coroutine.Finished)
            {
                return;
            }
            Finish(coroutine);
        }

        internal static void Clear()
        {
            foreach (Coroutine coroutine in _live.ToArray())
            {
                Finish(coroutine);
            }
            _live.Clear();
        }

        internal static void RunUpdatePass()
        {
            RunPass(false);
        }

        internal static void RunEndOfFramePass()
        {
            RunPass(true);
        }

        private static void RunPass(bool endOfFrame)
        {
            _snapshot.Clear();
            _snapshot.AddRange(_live);
            int frame = Time.frameCount;
            foreach (Coroutine coroutine in _snapshot)
            {
                if (coroutine.Finished || frame < coroutine.EligibleFrame)
                {
                    continue;
                }
                if (endOfFrame ? coroutine.Wait == CoroutineWait.EndOfFrame : IsReadyInUpdate(coroutine))
                {
                    Step(coroutine);
                }
            }
            _snapshot.Clear();
        }

        private static bool IsReadyInUpdate(Coroutine coroutine)
        {
            switch (coroutine.Wait)
            {
                case CoroutineWait.NextFrame:
                    return true;
                case CoroutineWait.Seconds:
                    return Time.CurrentTime >= coroutine.ResumeTime;
                case CoroutineWait.Target:
                    return ((Coroutine)coroutine.WaitTarget).Finished;
                default:
                    return false;
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.Finished = true;
            coroutine.Stack.Clear();
            coroutine.WaitTarget = null;
            coroutine.Owner.Coroutines.Remove(coroutine);
            _live.Remove(coroutine);
        }

        private static void Step(Coroutine coroutine)
        {
            while (!coroutine.Finished)
            {
                if (coroutine.Stack.Count == 0)
                {
                    Finish(coroutine);
                    return;
                }
                IEnumerator top = coroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    Finish(coroutine);
                    return;
                }
                if (coroutine.Finished)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.Stack.Pop();
                    continue;
                }
                if (Schedule(coroutine, top.Current))
                {
                    return;
                }
            }
        }

        private static bool Schedule(Coroutine coroutine, object current)
        {
            int frame = Time.frameCount;
            coroutine.WaitTarget = null;
            if (current is WaitForSeconds wait)
            {
                coroutine.Wait = CoroutineWait.Seconds;
                coroutine.ResumeTime = Time.CurrentTime + wait.Seconds;
                coroutine.EligibleFrame = frame + 1;
                return true;
            }
            if (current is WaitForEndOfFrame)
            {
                coroutine.Wait = CoroutineWait.EndOfFrame;
                coroutine.EligibleFrame = EngineLoop.InEndOfFrame ? frame + 1 : frame;
                return true;
            }
            if (current is Coroutine other)
            {
                if (other.Finished || other == coroutine)
                {
                    return false;
                }
                coroutine.Wait = CoroutineWait.Target;
                coroutine.WaitTarget = other;
                coroutine.EligibleFrame = frame;
                return true;
            }
            if (current is IEnumerator nested)
            {
                coroutine.Stack.Push(nested);
                return false;
            }
            coroutine.Wait = CoroutineWait.NextFrame;
            coroutine.EligibleFrame = frame + 1;
            return true;
        }
    }
}
