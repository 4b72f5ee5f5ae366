/*
 * Starts the menu music through a Fabric event once the initial volume settings arrive. The
 * handler is registered on the injected notifier only after injection completes, so it has no
 * effect before then. Music starts only when the music volume is above zero.
 */
using System;
using Fabric;
using Svelto.IoC;
using UnityEngine;

public sealed class MusicManager : MonoBehaviour, IDependencyInjectable
{
    public string MusicEventName = "MUSIC_STARTMENU";
    [Inject]
    internal FloatPairNotifier volumeInitializer { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        this.volumeInitializer.AddHandler(new Action<float, float>(HandleOnVolumeInitialized));
    }

    private void HandleOnVolumeInitialized(float volumeMusic, float volumeSfx)
    {
        // A music volume of zero or less leaves the music off. The sfx value is ignored.
        if (volumeMusic > 0f)
        {
            this.StartMusic();
        }
    }

    private void StartMusic()
    {
        EventManager.Instance.PostEvent(this.MusicEventName, EventAction.PlaySound, null, null);
    }

    private void StopMusic()
    {
        EventManager.Instance.PostEvent(this.MusicEventName, EventAction.StopSound, null, null);
    }
}
