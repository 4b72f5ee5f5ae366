using System.Collections.Generic;
using UnityEngine;

namespace Mothership
{
    internal sealed class RobotSettingsView : MonoBehaviour
    {
        public string controlTypeSelection;

        private readonly List<string> _options = new List<string>();

        public void SetNewControlDropDownSettings(List<string> options, ControlType selected)
        {
            _options.Clear();
            _options.AddRange(options);
            Select(selected);
        }

        public void ShowSettingsMenu(ControlType selected)
        {
            Select(selected);
            base.gameObject.SetActive(true);
        }

        public void HideSettingsMenu()
        {
            base.gameObject.SetActive(false);
        }

        private void Select(ControlType selected)
        {
            int index = (int)selected;
            if (index >= 0 && index < _options.Count)
            {
                controlTypeSelection = _options[index];
            }
        }
    }
}
