// Stand-in for the engine's MonoBehaviour: a scripted component whose messages the frame loop calls, and which runs coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private readonly List<Coroutine> _coroutines = new List<Coroutine>();

        internal bool Awoken { get; set; }

        internal bool Started { get; set; }

        internal bool Running { get; set; }

        internal MessageTable Messages { get; set; }

        internal List<Coroutine> Coroutines
        {
            get { return _coroutines; }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (ReferenceEquals(gameObject, null) || IsDestroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive");
                return null;
            }
            return CoroutineScheduler.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                CoroutineScheduler.Stop(coroutine);
            }
        }
    }
}
