/*
 * Holds inspector-set repair animation settings and hands them to the injected AutoRepairService
 * once injection finishes.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    public sealed class AutoRepairData : MonoBehaviour, IDependencyInjectable
    {
        public Material whiteOutMaterial;
        public float scaleUpDuration = 0.25f;
        public float fadeInDuration = 0.25f;
        public float repairAnimationDuration = 1f;

        void IDependencyInjectable.OnDependenciesInjected() 
        {
            // This is the only call, so later changes to these fields are not sent to the service
            // again.
            autoRepair.Configure(repairAnimationDuration, whiteOutMaterial, scaleUpDuration, fadeInDuration);
        }
 
        [Inject] 
        internal MothershipRepairController autoRepair { private get; set; }
    }
}
