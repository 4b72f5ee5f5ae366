/*
 * Keeps music and effects volumes and their on/off flags in memory. It loads them from PlayerPrefs
 * when dependencies are injected and writes them back only when SaveSettings is called.
 * SetSettings replaces all four values and notifies the registered handlers, so a change takes
 * effect at once but is lost unless SaveSettings runs afterwards.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class AudioSettings2 : IDependencyInjectable
{
    private float musicVolume;
    private float effectsVolume;
    private bool musicEnabled;
    private bool effectsEnabled;
    /// <summary>
    /// Starts as a no-op delegate, so SetSettings can invoke it without a null check even when no
    /// handler was ever added.
    /// </summary>
    private Action<float, float, bool> onChanged = (music, effects, enabled) => { };

    /// <summary>
    /// Synchronized locks the instance, so concurrent add and remove calls cannot lose a handler
    /// while the delegate is recombined.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddChangedHandler(Action<float, float, bool> handler)
    {
        onChanged += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveChangedHandler(Action<float, float, bool> handler)
    {
        onChanged -= handler;
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        // Volumes default to 0.5 when no key is stored, while a missing flag key leaves that flag
        // false.
        musicVolume = PlayerPrefs.GetFloat(StringResolver.ResolveString(1518543543), 0.5f);
        effectsVolume = PlayerPrefs.GetFloat(StringResolver.ResolveString(1518543533), 0.5f);
        if (PlayerPrefs.HasKey(StringResolver.ResolveString(1518543515)))
        {
            musicEnabled = PlayerPrefs.GetInt(StringResolver.ResolveString(1518543515)) == 1;
        }
        if (PlayerPrefs.HasKey(StringResolver.ResolveString(1518543478)))
        {
            effectsEnabled = PlayerPrefs.GetInt(StringResolver.ResolveString(1518543478)) == 1;
        }
    }

    public float MusicVolume()
    {
        return musicVolume;
    }

    public float EffectsVolume()
    {
        return effectsVolume;
    }

    public bool MusicEnabled()
    {
        return musicEnabled;
    }

    public bool EffectsEnabled()
    {
        return effectsEnabled;
    }

    public void SetSettings(float music, float effects, bool musicOn, bool effectsOn)
    {
        musicVolume = music;
        effectsVolume = effects;
        musicEnabled = musicOn;
        effectsEnabled = effectsOn;
        // Handlers receive the music volume, the effects volume and the music flag, in that order.
        onChanged(musicVolume, effectsVolume, musicEnabled);
    }

    public void SaveSettings()
    {
        PlayerPrefs.SetFloat(StringResolver.ResolveString(1518543543), musicVolume);
        PlayerPrefs.SetFloat(StringResolver.ResolveString(1518543533), effectsVolume);
        // Flags are stored as 1 or 0, which matches the == 1 test on load.
        PlayerPrefs.SetInt(StringResolver.ResolveString(1518543515), musicEnabled ? 1 : 0);
        PlayerPrefs.SetInt(StringResolver.ResolveString(1518543478), effectsEnabled ? 1 : 0);
    }
}
