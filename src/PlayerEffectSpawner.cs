using Fabric;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

sealed class PlayerEffectSpawner : IDependencyInjectable, IWaitForFrameworkDestruction
{
    void IDependencyInjectable.OnDependenciesInjected()
    {
        TargetChangeEvents.AddPlayerDestroyedListener(OnPlayerDestroyed);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        TargetChangeEvents.RemovePlayerDestroyedListener(OnPlayerDestroyed);
    }

    [Inject] public CubeDamageEvents         TargetChangeEvents  { private get; set; }
    [Inject] public PlacementRules           PlayerCounter       { private get; set; }
    [Inject] public ITargetRegistry          TargetChecker       { private get; set; }
    [Inject] public TargetRigidbodyRegistry  RigidbodyLookup     { private get; set; }
    [Inject] public ParentChildIndex         PlayerIndexResolver { private get; set; }
    [Inject] public GameObjectPool           EffectPool          { private get; set; }

    void OnPlayerDestroyed(int destroyedId, int destroyerId)
    {
        if (destroyedId == destroyerId)
            return;

        if (TargetChecker.IsLocal(TargetType.Player, destroyedId))
            EventManager.Instance.PostEvent(StringResolver.ResolveString(1518594943), EventAction.PlaySound);
        else if (TargetChecker.IsLocal(TargetType.Player, destroyerId))
        {
            if (IsFewPlayersLeft())
                EventManager.Instance.PostEvent(StringResolver.ResolveString(1518594880), EventAction.PlaySound);
            else
                PlayDestroyedSound(destroyedId);
        }
        else
            PlayDestroyedSound(destroyedId);
    }

    void PlayDestroyedSound(int playerId)
    {
        int machineId = PlayerIndexResolver.GetValue(TargetType.Player, playerId);
        Rigidbody rigidbody = RigidbodyLookup.GetRigidbody(TargetType.Player, machineId);
        GameObject audioObject = SpawnAudioObject(rigidbody.worldCenterOfMass);

        EventManager.Instance.PostEvent(StringResolver.ResolveString(1518594856), EventAction.PlaySound, audioObject);
    }

    GameObject SpawnAudioObject(Vector3 position)
    {
        GameObject audioObject = EffectPool.Use(1, CreateAudioObject);
        audioObject.SetActive(true);
        audioObject.transform.position = position;

        return audioObject;
    }

    bool IsFewPlayersLeft()
    {
        return PlayerCounter.GetCount(TargetType.Player) <= 2;
    }

    GameObject CreateAudioObject()
    {
        return GameObjectPoolExtensions.AddRecycleOnDisableForAudio(EffectPool);
    }
}
