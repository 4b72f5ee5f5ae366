/*
 * Hides a spawned machine's renderers and plays a pooled spawn effect, sized to the machine, at
 * the root rigidbody's centre of mass. The renderers come back on when the effect controller calls
 * back. Initialize must run before any spawn event, since it sets the prefab and sound event name
 * and fills the pool with ten effects. OnPlayerSpawn is handed to the event hub at injection and
 * handed again at framework destruction.
 */
using System;
using Fabric;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public class MachineSpawnEffect : IDependencyInjectable, IWaitForFrameworkDestruction
    {
        GameObject _spawnEffectPrefab;
        string _spawnSoundEvent;

        [Inject]
        internal CubeEventsRegistry EventHub { private get; set; }

        [Inject]
        internal GameObjectPool EffectPool { private get; set; }

        void IDependencyInjectable.OnDependenciesInjected()
        {
            // Each delegate wraps the same instance method, so the ones passed at destruction
            // compare equal to these.
            EventHub.AddRespawnedListener(new Action<CubeChangedData>(OnPlayerSpawn));
            EventHub.AddSpawnedListener(new Action<CubeChangedData>(OnPlayerSpawn));
        }

        void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
        {
            EventHub.RemoveRespawnedListener(new Action<CubeChangedData>(OnPlayerSpawn));
            EventHub.RemoveSpawnedListener(new Action<CubeChangedData>(OnPlayerSpawn));
        }

        private void OnPlayerSpawn(CubeChangedData spawnParams)
        {
            var rootRigidBody = spawnParams.machineParts.trackedItems[0].primaryRigidbody;
            MachineInfo machineInfo = spawnParams.machineParts.info;
            // Renderers are turned off before the effect starts, and the completion callback turns
            // the same list back on.
            SetMachineRenderer(false, spawnParams.machineParts.renderers);

            var effect = EffectPool.Use(_spawnEffectPrefab.name, () =>
            {
                return EffectPool.AddRecycleOnDisableForGameObject(_spawnEffectPrefab, true, true);
            });
            effect.SetActive(true);
            effect.transform.position = rootRigidBody.worldCenterOfMass;

            var controller = effect.GetComponent<SpawnEffectController>();
            // Size is the length of MachineSize: a 3 by 4 by 12 machine gives 13.
            var size = machineInfo.MachineSize.magnitude;

            controller.StartSpawnEffect(size, () =>
                {
                    SetMachineRenderer(true, spawnParams.machineParts.renderers);
                });

            // The sound event is posted with the effect object as its GameObject.
            EventManager.Instance.PostEvent(_spawnSoundEvent, EventAction.PlaySound, null, effect);
        }

        private float GetMaxSize(Vector3 vector3)
        {
            var max = vector3.x;
            if(vector3.y > max)
            {
                max = vector3.y;
            }
            if(vector3.z > max)
            {
                max = vector3.z;
            }
            return max;
        }

        /// <summary>
        /// Sets enabled on each renderer in the list; an empty list changes nothing.
        /// </summary>
        private void SetMachineRenderer(bool toggle, FasterList<Renderer> rendererList)
        {
            for (var i = 0; i < rendererList.Count; i++)
            {
                rendererList[i].enabled = toggle;
            }
        }

        internal void Initialize(GameObject effectPrefab,  string effectString)
        {
            _spawnEffectPrefab = effectPrefab;
            _spawnSoundEvent = effectString;
            EffectPool.Preallocate(_spawnEffectPrefab.name, 10, () =>
            {
                return EffectPool.AddRecycleOnDisableForGameObject(_spawnEffectPrefab, true, true);
            });
        }
    }
}
