using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
    internal sealed class GarageView : MonoBehaviour, IDependencyInjectable, IChainListener
    {
        internal GaragePurchasePresenter garagePurchase;

        [Inject]
        internal GarageSlotPresenter GarageSlots { private get; set; }

        void IDependencyInjectable.OnDependenciesInjected()
        {
            GarageSlots.SetGarageView(this);
        }

        public void Listen(object message)
        {
            if ((message is ButtonType || message is int) && (ButtonType)(int)message == ButtonType.Purchase)
            {
                garagePurchase.TryPurchase();
            }
        }

        public bool IsActive()
        {
            return gameObject.activeInHierarchy;
        }
    }
}
