// Stand-in for the engine's Coroutine: a running enumerator owned by a MonoBehaviour, with the stack of enumerators it waits on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            _stack.Push(routine);
        }

        internal MonoBehaviour Owner { get; }

        internal IEnumerator Routine { get; }

        internal Stack<IEnumerator> Stack
        {
            get { return _stack; }
        }

        internal bool Finished { get; set; }

        internal CoroutineWait Wait { get; set; }

        internal int EligibleFrame { get; set; }

        internal int EligibleFixedStep { get; set; }

        internal double ResumeTime { get; set; }

        internal object WaitTarget { get; set; }
    }
}
