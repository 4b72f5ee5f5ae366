using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    internal sealed class GarageView : MonoBehaviour, IDependencyInjectable
    {
        internal GaragePurchasePresenter garagePurchase;

        [Inject]
        internal GarageSlotPresenter GarageSlots { private get; set; }

        void IDependencyInjectable.OnDependenciesInjected()
        {
            GarageSlots.SetGarageView(this);
        }

        public bool IsActive()
        {
            return gameObject.activeInHierarchy;
        }
    }
}
