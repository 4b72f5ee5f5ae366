/*
 * Loads the preset avatar map from Resources once injection completes and subscribes
 * OnAvatarChanged to the injected AvatarEvents broadcaster, unsubscribing it again when the
 * framework is destroyed.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

sealed partial class AvatarPresetLoader : IDependencyInjectable, IWaitForFrameworkDestruction
{
    Texture2D _avatarTextures;
    Dictionary<string, Rect> _uvMappedMap;

    PresetAvatarMap _presetAvatarMap;

    void IDependencyInjectable.OnDependenciesInjected()
    {
        // The `as` cast leaves _presetAvatarMap null if the resource is missing or is not a
        // PresetAvatarMap.
        _presetAvatarMap = Resources.Load(StringResolver.ResolveString(1518580663)) as PresetAvatarMap;

        AvatarEvents.AddListener(new Action<AvatarChangedArgs>(OnAvatarChanged));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        AvatarEvents.RemoveListener(new Action<AvatarChangedArgs>(OnAvatarChanged));
    }

    [Inject]
    internal CommandBuilder ProfileSource
    {
        private get;
        set;
    }

    [Inject] internal Broadcaster AvatarEvents { private get; set; }
}
