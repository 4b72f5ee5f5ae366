// Stand-in for Rewired's Player: reads each action through its controller maps (keys, or the engine axis named like the action) and keeps this and the last frame's value, for buttons going down and up.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public sealed partial class Player
    {
        private readonly Dictionary<int, ActionState> _states = new Dictionary<int, ActionState>();

        internal Player()
        {
            controllers = new ControllerHelper();
        }

        public ControllerHelper controllers { get; }

        public float GetAxis(string actionName)
        {
            return Sample(ReInput.Catalog.GetOrAdd(actionName)).Value;
        }

        public float GetAxis(int actionId)
        {
            return Sample(ReInput.Catalog.Get(actionId)).Value;
        }

        public bool GetButton(string actionName)
        {
            return Sample(ReInput.Catalog.GetOrAdd(actionName)).Value != 0f;
        }

        public bool GetButton(int actionId)
        {
            return Sample(ReInput.Catalog.Get(actionId)).Value != 0f;
        }

        public bool GetButtonDown(string actionName)
        {
            return Sample(ReInput.Catalog.GetOrAdd(actionName)).WentDown;
        }

        public bool GetButtonDown(int actionId)
        {
            return Sample(ReInput.Catalog.Get(actionId)).WentDown;
        }

        public bool GetButtonUp(string actionName)
        {
            return Sample(ReInput.Catalog.GetOrAdd(actionName)).WentUp;
        }

        public bool GetButtonUp(int actionId)
        {
            return Sample(ReInput.Catalog.Get(actionId)).WentUp;
        }

        internal void RefreshTrackedActions()
        {
            foreach (KeyValuePair<int, ActionState> entry in _states)
            {
                Refresh(entry.Key, entry.Value);
            }
        }

        private ActionState Sample(InputAction action)
        {
            if (action == null)
            {
                return ActionState.Idle;
            }
            ActionState state;
            if (!_states.TryGetValue(action.id, out state))
            {
                controllers.maps.EnsureDefaultElementMap(action);
                state = new ActionState();
                _states[action.id] = state;
            }
            Refresh(action.id, state);
            return state;
        }

        private void Refresh(int actionId, ActionState state)
        {
            int frame = Time.frameCount;
            if (state.Frame == frame)
            {
                return;
            }
            state.Previous = state.Frame == frame - 1 ? state.Value : 0f;
            state.Value = ReadAction(actionId);
            state.Frame = frame;
        }

        private float ReadAction(int actionId)
        {
            float value = 0f;
            foreach (ControllerMap map in controllers.maps.Maps)
            {
                foreach (ActionElementMap elementMap in map.ElementMaps)
                {
                    if (elementMap.ActionId == actionId)
                    {
                        value += elementMap.Read();
                    }
                }
            }
            return Math.Clamp(value, -1f, 1f);
        }

        private sealed class ActionState
        {
            internal static readonly ActionState Idle = new ActionState { Frame = int.MinValue };

            internal int Frame { get; set; } = int.MinValue;

            internal float Value { get; set; }

            internal float Previous { get; set; }

            internal bool WentDown
            {
                get { return Value != 0f && Previous == 0f; }
            }

            internal bool WentUp
            {
                get { return Value == 0f && Previous != 0f; }
            }
        }
    }
}
