/*
 * Wraps an IEnumerator so a runner can step it as a coroutine that can be paused, aborted and
 * replaced. MoveNext returns false once this task or its runner is stopped, and at that point it
 * starts any replacement that was queued. While paused it returns true without advancing.
 * ReplaceTask aborts the current run, then either starts the new enumerator at once or defers it
 * until the old run has seen the stop.
 */
using System;
using System.Collections;
using Svelto.Tasks;

internal sealed class PausableCoroutineTask : IEnumerator, IPausableTask
{
	private IRunner runner;

	private IEnumerator task;

	private bool stopped;

	private bool paused;

	/// <summary>
	/// Starts true, so the first ReplaceTask starts its task at once instead of deferring it.
	/// </summary>
	private bool completed = true;

	private bool pendingRestart;

	private IEnumerator pendingTask;

	private bool pendingCallStopFirst;

	private Func<IEnumerator, PausableCoroutineTask, IEnumerator> decorator;

	internal PausableCoroutineTask(Func<IEnumerator, PausableCoroutineTask, IEnumerator> processDecoration, IRunner semaphore)
	{
		this.decorator = processDecoration;
		this.runner = semaphore;
	}

	internal PausableCoroutineTask(IRunner semaphore)
	{
		this.runner = semaphore;
	}

	public object Current
	{
		get
		{
			if (this.task != null)
			{
				return this.task.Current;
			}
			return null;
		}
	}

	public bool MoveNext()
	{
		if (this.stopped || this.runner.stopped)
		{
			this.completed = true;
			// This is where a deferred replacement starts. The runner has just seen the old run
			// end, so the new one can be handed to StartCoroutine.
			if (this.pendingRestart)
			{
				this.pendingRestart = false;
				this.StartTask(this.pendingTask, this.pendingCallStopFirst);
			}
			return false;
		}
		if (!this.runner.paused && !this.paused)
		{
			this.completed = !this.task.MoveNext();
			return !this.completed;
		}
		return true;
	}

	public void Reset()
	{
		throw new NotImplementedException(StringResolver.ResolveString(1518513329));
	}

	public void Pause()
	{
		this.paused = true;
	}

	public void Resume()
	{
		this.paused = false;
	}

	internal void ReplaceTask(IEnumerator task, bool callStopFirst)
	{
		this.Abort();
		// Clears any pause, so the replacement begins in the running state.
		this.Resume();
		// When completed is false, the runner still holds the old run. Starting now would put a
		// second run on the runner, so the task is queued for MoveNext to start instead.
		if (!this.completed)
		{
			this.pendingTask = task;
			this.pendingCallStopFirst = callStopFirst;
			this.pendingRestart = true;
		}
		else
		{
			this.StartTask(task, callStopFirst);
		}
	}

	internal void Abort()
	{
		this.stopped = true;
		this.task = null;
	}

	private void StartTask(IEnumerator task, bool callStopFirst)
	{
		this.stopped = false;
		this.completed = false;
		this.SetTask(task, callStopFirst);
		this.runner.StartCoroutine(this);
	}

	private void SetTask(IEnumerator task, bool callStopFirst)
	{
		// Unless callStopFirst is set or the task is already a SingleTask, the enumerator is
		// wrapped in a SingleTask, reusing the current wrapper when there is one. The decorator,
		// if set, then wraps the result.
		if (!callStopFirst && !(task is SingleTask))
		{
			if (this.task is SingleTask)
			{
				(this.task as SingleTask).Reuse(task);
			}
			else
			{
				this.task = new SingleTask(task);
			}
		}
		else
		{
			this.task = task;
		}
		if (this.decorator != null)
		{
			this.task = this.decorator(this.task, this);
		}
	}
}
