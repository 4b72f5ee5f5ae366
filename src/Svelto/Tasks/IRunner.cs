/*
 * Starts IEnumerator coroutines and stops them all, with a settable paused flag and a read-only
 * stopped flag.
 */
using System.Collections;

namespace Svelto.Tasks
{
    public interface IRunner
    {
        bool paused { get; set; }
        bool stopped { get; }
        void StartCoroutine(IEnumerator task);
        void StopAllCoroutines();
    }
}
