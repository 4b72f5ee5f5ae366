/*
 * Tickable timer that counts down or up. Begin picks the direction from the current game mode and
 * starts the timer. Tick moves remainingTime by that direction while it is above zero and stops
 * the timer at zero. Every tick, whether running or not, pushes the remaining time to the
 * listeners.
 */
using System;
using System.Runtime.CompilerServices;
using Svelto.Context;
using Svelto.Ticker;
using UnityEngine;

internal sealed class GameTimer : IWaitForFrameworkInitialization, ITickable
{
	private float remainingTime;

	private DateTime startTime = DateTime.Now;

	private int direction;

	private bool isRunning;

	private float elapsedTime;

	/// <summary>
	/// Starts as an empty delegate so Tick can invoke it without a null check, even when no
	/// listener was added.
	/// </summary>
	private Action<float> onTick = delegate
	{
	};

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddListener(Action<float> listener)
	{
		this.onTick = (Action<float>)Delegate.Combine(this.onTick, listener);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveListener(Action<float> listener)
	{
		this.onTick = (Action<float>)Delegate.Remove(this.onTick, listener);
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		this.startTime = DateTime.Now;
	}

	public void Begin()
	{
		this.direction = (DeviceCapabilities.CountsUp(GameModeProvider.GetModeType()) ? 1 : (-1));
		this.isRunning = true;
	}

	public void Stop()
	{
		this.isRunning = false;
	}

	public void SetRemainingTime(float value)
	{
		this.remainingTime = value;
	}

	public float GetRemainingTime()
	{
		return this.remainingTime;
	}

	public float GetElapsedTime()
	{
		return this.elapsedTime;
	}

	public DateTime GetStartTime()
	{
		return this.startTime;
	}

	public void Tick(float deltaSec)
	{
		if (this.isRunning)
		{
			this.elapsedTime += deltaSec;
			if (this.remainingTime > 0f)
			{
				// Example: counting down from 0.5 with a 1-second tick gives -0.5, which is
				// clamped to 0 and stops the timer; a remaining time of zero is never moved.
				this.remainingTime += deltaSec * (float)this.direction;
				if (this.remainingTime <= 0f)
				{
					this.remainingTime = 0f;
					this.Stop();
				}
			}
		}
		this.onTick(this.remainingTime);
	}
}
