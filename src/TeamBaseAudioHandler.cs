/*
 * Plays a team-base-under-attack sound when a team's health node loses health. Playback is limited
 * to once per 10 seconds of game time. Health events are subscribed on framework start and
 * unsubscribed on destroy.
 */
using UnityEngine;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;

sealed class TeamBaseAudioHandler : IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
    float lastPlayTime;

    public void OnFrameworkInitialized()
    {
        EntityEvents.AddHealthDecreasedListener(HealthOnChanged);
    }
    
    public void OnFrameworkDestroyed()
    {
        EntityEvents.RemoveHealthDecreasedListener(HealthOnChanged);
    }

    void HealthOnChanged(int nodeId, int teamId, FasterList<InventoryItem> nodes)
    {
        // Only damage to a team base's health node triggers the sound. Other health decreases are
        // ignored.
        if (TeamBases.IsTeamBaseHealthNode(teamId))
        {
            PlaySoundIfPossible(AudioFabricGameEvents.TeamBaseUnderAttack);
        }
    }
    
    void PlaySoundIfPossible(AudioFabricGameEvents eventName)
    {
        float currentTime = Time.time;
        float timeSinceLastCall = currentTime - lastPlayTime;
        // Example: after a play at 12s, a hit at 20s is skipped (8s apart) and a hit at 22.5s
        // plays. lastPlayTime starts at 0, so the first hit plays only after Time.time passes 10.
        bool timeSinceLastCallEnough = timeSinceLastCall > 10f;
        if (timeSinceLastCallEnough)
        {
            lastPlayTime = currentTime;
            CommandBuilder.Build<AudioCommand>()
                          .Inject(AudioFabricEvent.StringEvents[(int) eventName]).Execute();
        }
    }
    
    [Inject]
    public CubeDamageEvents EntityEvents { private get; set; }
    
    [Inject]
    public ITargetRegistry TeamBases { private get; set; }
    
    [Inject]
    public CommandBuilder CommandBuilder { private get; set; }
}
