using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
    internal sealed class GarageSlotListView : MonoBehaviour, IDependencyInjectable, IChainListener
    {
        public GameObject slotTemplate;

        private readonly Dictionary<uint, GameObject> _slots = new Dictionary<uint, GameObject>();

        [Inject]
        internal VibrationFeedback SlotList { private get; set; }

        [Inject]
        internal CheatDetector SlotSelector { private get; set; }

        void IDependencyInjectable.OnDependenciesInjected()
        {
            SlotList.AddRefreshedListener(ShowSlots);
        }

        public void Listen(object message)
        {
            SlotSelector.SelectSlot(Convert.ToUInt32(message));
        }

        private void ShowSlots()
        {
            foreach (uint slotId in SlotList.GetSlotOrder())
            {
                if (_slots.ContainsKey(slotId))
                {
                    continue;
                }
                GameObject slot = Instantiate(slotTemplate);
                slot.transform.SetParent(transform);
                slot.name = "GarageSlot" + slotId;
                UIButtonBroadcasterInt button = slot.AddComponent<UIButtonBroadcasterInt>();
                button.listener = transform;
                button.sendValue = (int)slotId;
                _slots[slotId] = slot;
            }
        }
    }
}
