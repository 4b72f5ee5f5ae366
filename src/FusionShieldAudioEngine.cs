/*
 * Plays audio when a team's fusion shield turns on or off. It subscribes to the injected
 * BoolChangeNotifier after injection and unsubscribes when the framework is destroyed. Each change
 * posts an on or off sound attached to that team's base object. The local team also gets an on or
 * off voice line, while other teams get a voice line only when their shield goes off.
 */
using System;
using Fabric;
using Simulation;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed class FusionShieldAudioEngine : IDependencyInjectable, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Event names are resolved once per instance, so each change only picks a cached string.
    /// </summary>
    private string fusionShieldOnVoice = AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOnVO);
    private string fusionShieldOffVoice = AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOffVO);
    private string enemyFusionShieldOffVoice = AudioFabricEvent.Name(AudioFabricGameEvents.EnemyFusionShieldOffVO);
    private string fusionShieldOnSound = AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOn);
    private string fusionShieldOffSound = AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOff);

    void IDependencyInjectable.OnDependenciesInjected()
    {
        TargetEvents.AddListener(new Action<int, bool>(OnFusionShieldStateChanged));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // A new delegate over the same method and instance compares equal to the one added
        // earlier, so this removes that subscription.
        TargetEvents.RemoveListener(new Action<int, bool>(OnFusionShieldStateChanged));
    }

    [Inject]
    public ParentChildIndex EntityLookup { private get; set; }

    [Inject]
    public BoolChangeNotifier TargetEvents { private get; set; }

    [Inject]
    public CommandBuilder CommandBuilder { private get; set; }

    [Inject]
    public ITargetRegistry StatusQuery { private get; set; }

    [Inject]
    public GameObjectMap TargetViews { private get; set; }

    private void OnFusionShieldStateChanged(int teamId, bool isOn)
    {
        // The team id maps to a base id, which then selects the GameObject the sound is attached
        // to.
        int baseId = EntityLookup.GetValue(TargetType.TeamBase, teamId);
        GameObject baseObject = TargetViews.GetObject(TargetType.TeamBase, baseId);

        EventManager.Instance.PostEvent(isOn ? fusionShieldOnSound : fusionShieldOffSound, EventAction.PlaySound, null, baseObject);

        if (StatusQuery.IsLocalTeam(teamId))
        {
            CommandBuilder.Build<AudioCommand>().Inject(isOn ? fusionShieldOnVoice : fusionShieldOffVoice).Execute();
        }
        else if (!isOn)
        {
            CommandBuilder.Build<AudioCommand>().Inject(enemyFusionShieldOffVoice).Execute();
        }
    }
}
