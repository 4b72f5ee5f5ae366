using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    public class MothershipPropActivator : MonoBehaviour, IDependencyInjectable
    {
        public GameObject mothershipProp;
        public GameObject garageProp;
        public GameObject roboshopProp;
        public GameObject[] robotShopProps;
        public UILabel garageNameLabel;
        public UILabel garageBayLabel;
        public UILabel robotNameLabel;

        private int _robotShopPropIndex;

        [Inject]
        internal GarageSlotPresenter GarageSlots { private get; set; }

        [Inject]
        internal RoboShopPresenter RoboShop { private get; set; }

        [Inject]
        internal MothershipPropToggle PropToggle { private get; set; }

        void IDependencyInjectable.OnDependenciesInjected()
        {
            GarageSlots.SetPropActivator(this);
            RoboShop.SetPropActivator(this);
            PropToggle.SetActivator(this);
        }

        public void ActivateMothership()
        {
            SetActive(mothershipProp, true);
        }

        public void DeactivateMothership()
        {
            SetActive(mothershipProp, false);
        }

        public bool IsMothershipActive()
        {
            return mothershipProp != null && mothershipProp.activeSelf;
        }

        public void ActivateGarage()
        {
            SetActive(garageProp, true);
        }

        public void DeactivateGarage()
        {
            SetActive(garageProp, false);
        }

        public void SetGarageNameAndBay(string garageName, uint bay)
        {
            if (garageNameLabel != null)
            {
                garageNameLabel.text = garageName;
            }
            if (garageBayLabel != null)
            {
                garageBayLabel.text = bay.ToString();
            }
        }

        public void ActivateRoboshop()
        {
            SetActive(roboshopProp, true);
        }

        public void DeactivateRoboshop()
        {
            SetActive(roboshopProp, false);
        }

        public void SetRobotName(string robotName)
        {
            if (robotNameLabel != null)
            {
                robotNameLabel.text = robotName;
            }
        }

        public void SwitchRobotShopProp()
        {
            if (robotShopProps == null || robotShopProps.Length == 0)
            {
                return;
            }
            _robotShopPropIndex = (_robotShopPropIndex + 1) % robotShopProps.Length;
            for (int i = 0; i < robotShopProps.Length; i++)
            {
                SetActive(robotShopProps[i], i == _robotShopPropIndex);
            }
        }

        private static void SetActive(GameObject prop, bool active)
        {
            if (prop != null)
            {
                prop.SetActive(active);
            }
        }
    }
}
