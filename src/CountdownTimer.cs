/*
 * Runs a per-frame countdown toward a deadline and reports the whole seconds left to subscribers.
 * StartCountdown replaces any running routine with a new task that recomputes the time left from
 * UtcNow each frame. The task fires the tick event when the floored second changes, and a final 0
 * at expiry. StopCountdown, also called on framework destruction, halts the task and reports 0,
 * while GetSeconds exposes the last stored value.
 */
using System;
using System.Collections;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal sealed class CountdownTimer : IWaitForFrameworkDestruction
{
	private int _timer;
    	private ITaskRoutine _countdownRoutine;
    	private IServiceRequestFactory _serviceRequestFactory;

    	[Inject]
    	public IServiceRequestFactory RequestFactory { private get { return this._serviceRequestFactory; } set { this._serviceRequestFactory = value; } }

    	/// <summary>
    	/// Starts with an empty handler, so invoking the event never needs a null check, even with
    	/// no listeners.
    	/// </summary>
    	private event Action<int> OnCountdownTick = delegate (int param) { };

    	public CountdownTimer()
    	{

    	}

    	public void AddTickListener(Action<int> registerEvent)
    	{
    	    this.OnCountdownTick += registerEvent;
    	}
    	
    	public void RemoveTickListener(Action<int> unregisterEvent)
    	{
    	    this.OnCountdownTick -= unregisterEvent;
    	}

    	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    	{
    	    StopCountdown();
    	}

    	public void StartCountdown(long deadline)
    	{
    	    if (this._countdownRoutine != null)
    	    {
    	        this._countdownRoutine.Stop();
    	    }
    	    
    	   	this._countdownRoutine = TaskRunner.Instance.AllocateNewTask().Start(Countdown(deadline), true);
    	}

    	public int GetSeconds()
    	{
    	    return this._timer;
    	}

    	public void StopCountdown()
    	{
        	if (this._countdownRoutine != null)
        	{
            	this._countdownRoutine.Stop();
            	this._countdownRoutine = null;
            	// Reports 0 only when a routine was stored, so calling StopCountdown twice in a
            	// row notifies once.
            	OnCountdownTick(0);
        	}
    	}

    	private IEnumerator Countdown(long deadline)
    	{
       	 	// The deadline is a duration in seconds counted from now, not an absolute time.
       	 	DateTime deadlineTime = DateTime.UtcNow.AddSeconds(deadline);
        	float remainingTime;
      
        	while (true)
        	{
            	remainingTime = (float)(deadlineTime - DateTime.UtcNow).TotalSeconds;
            	int remainingSeconds = (int)Mathf.Floor(remainingTime);

            	if (remainingSeconds <= 0)
            	{
                	this._timer = 0;
                	this.OnCountdownTick(0);
                	yield break;
            	}

            	// Fires when the floored second changes; for example, 60.1 s left gives 60 and a
            	// later 59.4 s gives 59. The zero test also fires while _timer is still 0.
            	// Listeners run before _timer is updated, so GetSeconds returns the previous value
            	// inside a callback.
            	if (remainingSeconds != this._timer || this._timer == 0)
            	{
                	this.OnCountdownTick(remainingSeconds);
                	this._timer = remainingSeconds;
            	}

            	yield return null;
        	}
    	}
}
