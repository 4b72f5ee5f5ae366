/*
 * Signal-chain listener that opens a purchase dialog by name when it receives a crate or premium
 * purchase button signal.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using System;
using UnityEngine;

namespace Mothership
{
    sealed class BuyItemButton : MonoBehaviour, IChainListener
    {
        [Inject] internal EditingInputHandler buyItemsController { get; set; }

        void IChainListener.Listen(object args)
        {
            // Arguments of any other type are ignored, and ButtonType values other than the two
            // cases below do nothing.
            if (args is ButtonType)
            {
                ButtonType type = (ButtonType)Convert.ToInt32(args);
                switch (type)
                {
                    case ButtonType.PurchaseCrate:
                        // Crate taps also play the bundle button feedback before the dialog opens.
                        PurchaseFeedbackHelper.PlayBundleButtonTap();
                        buyItemsController.ShowPurchaseDialog("CrateDialog");
                        break;
                    case ButtonType.PurchasePremium:
                        buyItemsController.ShowPurchaseDialog("PremiumDialog");
                        break;
                }
            }
        }
    }
}
