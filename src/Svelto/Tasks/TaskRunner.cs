using System.Collections;
using Svelto.Tasks;
using Svelto.Tasks.Internal;
using Svelto.Tasks.Unity;

public sealed class TaskRunner
{
    public static TaskRunner Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TaskRunner(new MonoRunner());
            }

            return _instance;
        }
    }

    TaskRunner(IRunner runner)
    {
        _runner = runner;
    }

    public ITaskRoutine AllocateNewTask()
    {
        return new TaskRoutine(_runner);
    }

    public void Run(IEnumerator task, bool flag = true)
    {
        AllocateNewTask().Start(task, flag);
    }

    public void StopAllTasks()
    {
        _runner.StopAllCoroutines();
    }

    static TaskRunner _instance;

    readonly IRunner _runner;
}
