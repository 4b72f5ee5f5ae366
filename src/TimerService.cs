/*
 * Forwards TimeSpan listeners to the injected scheduler's remaining-changed notifications.
 * Scheduler must be injected before Subscribe or Unsubscribe is called.
 */
using System;
using Svelto.IoC;

internal sealed class TimerService
{
	private EnemyWaveSystem scheduler;

	[Inject]
	internal EnemyWaveSystem Scheduler
	{
		private get
		{
			return this.scheduler;
		}
		set
		{
			this.scheduler = value;
		}
	}

	public void Subscribe(Action<TimeSpan> action)
	{
		this.Scheduler.AddRemainingChangedListener(action);
	}

	public void Unsubscribe(Action<TimeSpan> action)
	{
		this.Scheduler.RemoveRemainingChangedListener(action);
	}
}
