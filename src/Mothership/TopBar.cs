using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    internal sealed class TopBar : MonoBehaviour, IDependencyInjectable
    {
        [Inject]
        internal TopBarGuiScreen Presenter { private get; set; }

        void IDependencyInjectable.OnDependenciesInjected()
        {
            Presenter.topBar = this;
        }

        public void Show()
        {
            base.gameObject.SetActive(true);
        }

        public void Hide()
        {
            base.gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return base.gameObject.activeSelf;
        }

        public void SetDisplayStyle(TopBarStyle style)
        {
            base.gameObject.SetActive(style != TopBarStyle.OffScreen);
        }
    }
}
