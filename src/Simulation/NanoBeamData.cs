/*
 * On Start, passes the two resolved audio names and the respawn prefab to the injected spawner, so
 * injection must have filled manager before Start runs.
 */
using UnityEngine;
using Svelto.IoC;

namespace Simulation
{
    public class NanoBeamData : MonoBehaviour
    {
		public GameObject RespawnEffectPrefab;
		
        public string AudioCubeDestroyed = StringResolver.ResolveString(1518507179);
        public string AudioCubeHealed = StringResolver.ResolveString(1518507124);


        [Inject]
        internal HitEffectSpawner manager { private get; set; }

        void Start()
        {
            manager.Initialize(AudioCubeDestroyed, AudioCubeHealed, RespawnEffectPrefab);
        }
    }
}
