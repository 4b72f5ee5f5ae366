using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    internal sealed class TopBarBuildMode : MonoBehaviour, IDependencyInjectable
    {
        [Inject]
        internal TopBarGuiScreen Presenter { private get; set; }

        void IDependencyInjectable.OnDependenciesInjected()
        {
            Presenter.buildModeBar = this;
        }

        public void Show()
        {
            base.gameObject.SetActive(true);
        }

        public void Hide()
        {
            base.gameObject.SetActive(false);
        }
    }
}
