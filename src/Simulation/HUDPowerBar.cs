using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public class HUDPowerBar : MonoBehaviour, IPowerBarDataComponent, IDependencyInjectable
    {
        public UISprite fillSprite;
        public Animation notEnoughPowerAnimation;

        public float powerValue { get; set; }

        public float fillAmount
        {
            get { return fillSprite.fillAmount; }
            set { fillSprite.fillAmount = value; }
        }

        public bool progressiveIncrementActive { get; set; } = true;

        [Inject]
        internal IEntityFactory EntityFactory { private get; set; }

        [Inject]
        internal ITargetRegistry PlayerRegistry { private get; set; }

        void IDependencyInjectable.OnDependenciesInjected()
        {
            PlayerRegistry.WhenReady(() => EntityFactory.BuildEntity(PlayerRegistry.GetLocalPlayerId(), new PowerBarEntityDescriptor(new object[] { this })));
        }

        public void PlayNotEnoughPowerAnimation()
        {
            notEnoughPowerAnimation.Play();
        }
    }
}
