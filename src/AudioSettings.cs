/*
 * Holds the master, music and effects volume levels. They are loaded from PlayerPrefs once
 * dependencies are injected and changed through setters, and each setter notifies listeners with
 * all three values. Nothing is written back until Save is called. HasStoredValues reports whether
 * any of the three keys existed at load time.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class AudioSettings : IDependencyInjectable
{
	private float masterVolume;

	private float musicVolume;

	private float effectsVolume;

	private bool hasStoredValues;

	/// <summary>
	/// Starts as an empty delegate so the setters can call Invoke without a null check, even when
	/// no listener has been added.
	/// </summary>
	private Action<float, float, float> onVolumesChanged = delegate(float moveWheelArg1, float moveWheelArg2, float moveWheelArg3)
	{
	};

	/// <summary>
	/// Synchronized locks the instance, so two threads adding or removing at once cannot both read
	/// the old delegate and lose one of the changes.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddListener(Action<float, float, float> title)
	{
		this.onVolumesChanged = (Action<float, float, float>)Delegate.Combine(this.onVolumesChanged, title);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveListener(Action<float, float, float> title)
	{
		this.onVolumesChanged = (Action<float, float, float>)Delegate.Remove(this.onVolumesChanged, title);
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		// Each key is checked on its own, and any single key that is found sets hasStoredValues. A
		// missing master or music key leaves that field at its default of 0f, while a missing
		// effects key sets effects to 1f.
		if (PlayerPrefs.HasKey(StringResolver.ResolveString(1518537386)))
		{
			this.hasStoredValues = true;
			this.masterVolume = PlayerPrefs.GetFloat(StringResolver.ResolveString(1518537386));
		}
		if (PlayerPrefs.HasKey(StringResolver.ResolveString(1518537348)))
		{
			this.hasStoredValues = true;
			this.musicVolume = PlayerPrefs.GetFloat(StringResolver.ResolveString(1518537348));
		}
		if (PlayerPrefs.HasKey(StringResolver.ResolveString(1518537332)))
		{
			this.hasStoredValues = true;
			this.effectsVolume = PlayerPrefs.GetFloat(StringResolver.ResolveString(1518537332));
		}
		else
		{
			this.effectsVolume = 1f;
		}
	}

	public void SetAll(float pitchValue, float yawValue, float intensityValue)
	{
		// Listeners are called once with the values in master, music, effects order, after all
		// three fields are updated. The effects value passed equals the field just assigned.
		this.masterVolume = pitchValue;
		this.musicVolume = yawValue;
		this.effectsVolume = intensityValue;
		this.onVolumesChanged.Invoke(this.masterVolume, this.musicVolume, intensityValue);
	}

	public void SetMasterVolume(float pitchValue)
	{
		// Each single setter changes one field and then passes all three current values to the
		// listeners, so a listener never needs to query the others.
		this.masterVolume = pitchValue;
		this.onVolumesChanged.Invoke(this.masterVolume, this.musicVolume, this.effectsVolume);
	}

	public void SetMusicVolume(float yawValue)
	{
		this.musicVolume = yawValue;
		this.onVolumesChanged.Invoke(this.masterVolume, this.musicVolume, this.effectsVolume);
	}

	public void SetEffectsVolume(float intensityValue)
	{
		this.effectsVolume = intensityValue;
		this.onVolumesChanged.Invoke(this.masterVolume, this.musicVolume, this.effectsVolume);
	}

	public bool HasStoredValues()
	{
		return this.hasStoredValues;
	}

	public float GetMasterVolume()
	{
		return this.masterVolume;
	}

	public float GetMusicVolume()
	{
		return this.musicVolume;
	}

	public float GetEffectsVolume()
	{
		return this.effectsVolume;
	}

	public void Save()
	{
		// Uses the same three keys read in OnDependenciesInjected. PlayerPrefs.Save then writes
		// the stored preferences to disk.
		PlayerPrefs.SetFloat(StringResolver.ResolveString(1518537386), this.masterVolume);
		PlayerPrefs.SetFloat(StringResolver.ResolveString(1518537348), this.musicVolume);
		PlayerPrefs.SetFloat(StringResolver.ResolveString(1518537332), this.effectsVolume);
		PlayerPrefs.Save();
	}
}
