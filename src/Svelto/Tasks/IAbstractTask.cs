/*
 * Reports task completion and float progress, and registers an OnComplete bool callback that
 * returns the task.
 */
using System;

namespace Svelto.Tasks
{
    public interface IAbstractTask
    {
        IAbstractTask OnComplete(Action<bool> action);
        bool isDone { get; }
        float progress { get; }
    }
}
