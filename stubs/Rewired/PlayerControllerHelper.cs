// Stand-in for Rewired's Player.ControllerHelper: a player's controllers (keyboard, mouse, no game pads), its controller maps and controller polling.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public sealed partial class Player
    {
        public sealed class ControllerHelper
        {
            private readonly List<Joystick> _joysticks = new List<Joystick>();

            internal ControllerHelper()
            {
                Keyboard = new Keyboard();
                Mouse = new Mouse();
                maps = new MapHelper();
                polling = new PollingHelper();
            }

            public Keyboard Keyboard { get; }

            public Mouse Mouse { get; }

            public IList<Joystick> Joysticks
            {
                get { return _joysticks.AsReadOnly(); }
            }

            public MapHelper maps { get; }

            public PollingHelper polling { get; }

            public sealed class MapHelper
            {
                private readonly List<ControllerMap> _maps = new List<ControllerMap>();
                private readonly ControllerMap _keyboardMap;

                internal MapHelper()
                {
                    _keyboardMap = new ControllerMap(ControllerType.Keyboard, 0, 0);
                    _maps.Add(_keyboardMap);
                    _maps.Add(new ControllerMap(ControllerType.Mouse, 0, 0));
                }

                internal IList<ControllerMap> Maps
                {
                    get { return _maps; }
                }

                internal void EnsureDefaultElementMap(InputAction action)
                {
                    foreach (ControllerMap map in _maps)
                    {
                        foreach (ActionElementMap elementMap in map.ElementMaps)
                        {
                            if (elementMap.ActionId == action.id)
                            {
                                return;
                            }
                        }
                    }
                    _keyboardMap.AddElementMap(action.id, action.Name, Pole.Positive);
                }

                public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, string categoryName)
                {
                    foreach (ControllerMap map in _maps)
                    {
                        if (map.ControllerType != controllerType || map.ControllerId != controllerId)
                        {
                            continue;
                        }
                        foreach (InputCategory category in ReInput.Catalog.Categories)
                        {
                            if (category.Id == map.CategoryId && category.Name == categoryName)
                            {
                                return map;
                            }
                        }
                    }
                    return null;
                }

                public ActionElementMap GetFirstButtonMapWithAction(string actionName, bool skipDisabledMaps)
                {
                    foreach (ActionElementMap elementMap in ElementMapsWithAction(actionName, skipDisabledMaps))
                    {
                        return elementMap;
                    }
                    return null;
                }

                public IEnumerable<ActionElementMap> ElementMapsWithAction(string actionName, bool skipDisabledMaps)
                {
                    InputAction action = ReInput.Catalog.GetOrAdd(actionName);
                    if (action == null)
                    {
                        yield break;
                    }
                    EnsureDefaultElementMap(action);
                    foreach (ControllerMap map in _maps)
                    {
                        foreach (ActionElementMap elementMap in map.ElementMaps)
                        {
                            if (elementMap.ActionId == action.id)
                            {
                                yield return elementMap;
                            }
                        }
                    }
                }
            }

            public sealed class PollingHelper
            {
                internal PollingHelper()
                {
                }

                public ControllerPollingInfo PollControllerForFirstButton(ControllerType controllerType, int controllerId)
                {
                    if (controllerId != 0)
                    {
                        return default(ControllerPollingInfo);
                    }
                    if (controllerType == ControllerType.Keyboard)
                    {
                        for (KeyCode key = KeyCode.Backspace; key < KeyCode.Mouse0; key++)
                        {
                            if (System.Enum.IsDefined(typeof(KeyCode), key) && Input.GetKeyDown(key))
                            {
                                return new ControllerPollingInfo(true);
                            }
                        }
                    }
                    else if (controllerType == ControllerType.Mouse)
                    {
                        for (int button = 0; button < Mouse.ButtonNames.Length; button++)
                        {
                            if (Input.GetMouseButtonDown(button))
                            {
                                return new ControllerPollingInfo(true);
                            }
                        }
                    }
                    return default(ControllerPollingInfo);
                }
            }
        }
    }
}
