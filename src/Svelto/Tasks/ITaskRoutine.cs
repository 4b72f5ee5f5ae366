/*
 * Controls a routine that starts from a provided or a given IEnumerator, then pauses, resumes or
 * stops. The provider setter and Start return the routine itself.
 */
using System;
using System.Collections;

namespace Svelto.Tasks
{
    public interface ITaskRoutine
    {
        ITaskRoutine SetEnumeratorProvider(Func<IEnumerator> enumeratorProvider);
        ITaskRoutine Start(bool flag = true);
        ITaskRoutine Start(IEnumerator task, bool flag = true);
        void Pause();
        void Resume();
        void Stop();
    }
}
