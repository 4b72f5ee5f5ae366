using Svelto.IoC;
using UnityEngine;

namespace Mothership.Forge
{
    internal sealed class ForgeCartLayout : MonoBehaviour, IDependencyInjectable
    {
        public GameObject confirmDialog;
        public GameObject confirmEmptyCartDialog;
        public UILabel itemCountLabel;
        public UILabel confirmTotalLabel;

        [Inject]
        internal ForgeCart forgeCart { private get; set; }

        public void OnDependenciesInjected()
        {
            forgeCart.ConfirmPurchaseRequested += OpenForgeConfirmDialog;
            forgeCart.ConfirmEmptyCartRequested += OpenForgeConfirmEmptyCart;
            UpdateCartLayout();
        }

        public void UpdateCartLayout()
        {
            if (itemCountLabel != null)
            {
                itemCountLabel.text = forgeCart.itemCount.ToString();
            }
        }

        private void OpenForgeConfirmDialog(uint count, long total)
        {
            if (confirmTotalLabel != null)
            {
                confirmTotalLabel.text = total.ToString();
            }
            SetActive(confirmDialog, true);
        }

        private void OpenForgeConfirmEmptyCart()
        {
            SetActive(confirmEmptyCartDialog, true);
        }

        public void CloseForgeConfirmDialog()
        {
            SetActive(confirmDialog, false);
        }

        public void CloseForgeConfirmEmptyCart()
        {
            SetActive(confirmEmptyCartDialog, false);
        }

        private static void SetActive(GameObject dialog, bool active)
        {
            if (dialog != null)
            {
                dialog.SetActive(active);
            }
        }
    }
}
