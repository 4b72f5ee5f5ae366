using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public class LocalPlayerHealthBarView : MonoBehaviour
    {
        public UISlider healthSlider;

        [Inject]
        internal PlayerHealthBarObserver observer { private get; set; }

        void Start()
        {
            if (observer != null)
            {
                observer.SetView(this);
            }
        }

        void OnDestroy()
        {
            if (observer != null)
            {
                observer.ClearView(this);
            }
        }

        internal void InitializeHealth()
        {
            if (healthSlider != null)
            {
                healthSlider.value = 1f;
            }
        }

        internal void UpdateHealth(float health)
        {
            if (healthSlider != null)
            {
                healthSlider.value = Mathf.Clamp01(health);
            }
        }
    }
}
