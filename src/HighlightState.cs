/*
 * Component holding highlight settings and per-GameObject bookkeeping: level bounds and current
 * level, fade-in and fade-out speeds, an elapsed time, and four GameObject-keyed dictionaries for
 * fade timers, hit counts, delay timers and expiry times. It only stores data; the getters hand
 * out the live dictionaries, so any caller that changes them changes this component's state. The
 * maximum level has no setter, so it stays 3.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class HighlightState : PingHoldInput, Svelto.ES.Legacy.IComponent
{
	public int GetMinLevel()
	{
		return this._minLevel;
	}

	public int GetMaxLevel()
	{
		return this._maxLevel;
	}

	public int GetCurrentLevel()
	{
		return this._currentLevel;
	}

	public float GetFadeInSpeed()
	{
		return this._fadeInSpeed;
	}

	public float GetFadeOutSpeed()
	{
		return this._fadeOutSpeed;
	}

	public float GetElapsed()
	{
		return this._elapsed;
	}

	public Dictionary<GameObject, float> GetFadeTimers()
	{
		return this._fadeTimers;
	}

	public Dictionary<GameObject, int> GetHitCounts()
	{
		return this._hitCounts;
	}

	public Dictionary<GameObject, float> GetDelayTimers()
	{
		return this._delayTimers;
	}

	public Dictionary<GameObject, float> GetExpiryTimes()
	{
		return this._expiryTimes;
	}

	public void SetMinLevel(int value)
	{
		this._minLevel = value;
	}

	public void SetCurrentLevel(int value)
	{
		this._currentLevel = value;
	}

	public void SetFadeInSpeed(float value)
	{
		this._fadeInSpeed = value;
	}

	public void SetFadeOutSpeed(float value)
	{
		this._fadeOutSpeed = value;
	}

	public void SetElapsed(float value)
	{
		this._elapsed = value;
	}

	public void RemoveFadeTimer(GameObject target)
	{
		this._fadeTimers.Remove(target);
	}

	public void RemoveHitCount(GameObject target)
	{
		this._hitCounts.Remove(target);
	}

	public void RemoveDelayTimer(GameObject target)
	{
		this._delayTimers.Remove(target);
	}

	public void RemoveExpiryTime(GameObject target)
	{
		this._expiryTimes.Remove(target);
	}

	/// <summary>
	/// Dictionary.Add throws when the target already has an entry, so replacing a value means
	/// removing it first; the other Add methods follow the same rule.
	/// </summary>
	public void AddFadeTimer(GameObject target, float value)
	{
		this._fadeTimers.Add(target, value);
	}

	public void AddHitCount(GameObject target, int value)
	{
		this._hitCounts.Add(target, value);
	}

	public void AddDelayTimer(GameObject target, float value)
	{
		this._delayTimers.Add(target, value);
	}

	public void AddExpiryTime(GameObject target, float value)
	{
		this._expiryTimes.Add(target, value);
	}

	/// <summary>
	/// Starts at 0, below the default minimum of 2.
	/// </summary>
	private int _currentLevel;

	private float _elapsed;

	private int _minLevel = 2;

	private int _maxLevel = 3;

	/// <summary>
	/// Fade-in and fade-out speeds both default to 10.
	/// </summary>
	private float _fadeInSpeed = 10f;

	private float _fadeOutSpeed = 10f;

	private Dictionary<GameObject, float> _fadeTimers = new Dictionary<GameObject, float>();

	private Dictionary<GameObject, int> _hitCounts = new Dictionary<GameObject, int>();

	private Dictionary<GameObject, float> _delayTimers = new Dictionary<GameObject, float>();

	private Dictionary<GameObject, float> _expiryTimes = new Dictionary<GameObject, float>();
}
