using System;
using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    internal sealed class RobotShopTransactionView : MonoBehaviour, IDependencyInjectable
    {
        [Inject]
        internal RobotShopTransactionPresenter Presenter { private get; set; }

        void IDependencyInjectable.OnDependenciesInjected()
        {
            Presenter.BindView(this);
        }

        public TooManyGarageSlotsDialog tooManySlotsDialog;
        public GameObject notEnoughMoneyDialog;
        public GameObject fullCostDialog;
        public GameObject sunkCostDialog;
        public GameObject illegalUploadDialog;
        public UILabel costLabel;

        private readonly List<SunkCube> _shownSunkCubes = new List<SunkCube>();

        public event Action OnConfirmEvent = delegate { };
        public event Action OnCancelEvent = delegate { };
        public event Action OnCloseEvent = delegate { };
        public event Action OnPurchaseEvent = delegate { };

        public void Confirm()
        {
            OnConfirmEvent();
        }

        public void Cancel()
        {
            OnCancelEvent();
        }

        public void Close()
        {
            OnCloseEvent();
        }

        public void Purchase()
        {
            OnPurchaseEvent();
        }

        public void CloseAllDialogs()
        {
            if (tooManySlotsDialog != null)
            {
                tooManySlotsDialog.Hide();
            }
            SetActive(notEnoughMoneyDialog, false);
            SetActive(fullCostDialog, false);
            SetActive(sunkCostDialog, false);
            SetActive(illegalUploadDialog, false);
            _shownSunkCubes.Clear();
        }

        public void ShowTooManySlotsDialog(uint maxSlots)
        {
            if (tooManySlotsDialog != null)
            {
                tooManySlotsDialog.Show(maxSlots);
            }
        }

        public void ShowIllegalCubeUploadDialog(List<SunkCube> sunkCubes)
        {
            ShowSunkCubes(sunkCubes);
            SetActive(illegalUploadDialog, true);
        }

        public void ShowNotEnoughMoneyDialog(uint cost)
        {
            ShowCost(cost);
            SetActive(notEnoughMoneyDialog, true);
        }

        public void ShowBuyFullCostConfirmationDialog(uint cost)
        {
            ShowCost(cost);
            SetActive(fullCostDialog, true);
        }

        public void ShowSunkCostConfirmationDialog(uint cost, List<SunkCube> sunkCubes)
        {
            ShowCost(cost);
            ShowSunkCubes(sunkCubes);
            SetActive(sunkCostDialog, true);
        }

        private void ShowCost(uint cost)
        {
            if (costLabel != null)
            {
                costLabel.text = cost.ToString();
            }
        }

        private void ShowSunkCubes(List<SunkCube> sunkCubes)
        {
            _shownSunkCubes.Clear();
            if (sunkCubes != null)
            {
                _shownSunkCubes.AddRange(sunkCubes);
            }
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
