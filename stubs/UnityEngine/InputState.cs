// Stand-in for the engine's input devices: reads the input script (keys, mouse buttons, axes, clicks and text, each at a frame) and holds this frame's state.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class InputState
    {
        private static readonly List<InputEvent> _events = new List<InputEvent>();
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static readonly List<string> _clicks = new List<string>();
        private static int _next;
        private static int _sequence;

        internal static string Text { get; private set; } = string.Empty;

        internal static Vector3 MousePosition { get; private set; }

        internal static bool IsHeld(KeyCode key)
        {
            return _held.Contains(key);
        }

        internal static bool WasPressed(KeyCode key)
        {
            return _pressed.Contains(key);
        }

        internal static float Axis(string name)
        {
            float value;
            return _axes.TryGetValue(name, out value) ? value : 0f;
        }

        internal static void Load(IEnumerable<string> lines)
        {
            int lineNumber = 0;
            List<InputEvent> parsed = new List<InputEvent>();
            foreach (string line in lines)
            {
                lineNumber++;
                string trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                {
                    continue;
                }
                parsed.Add(Parse(line.TrimStart(), lineNumber));
            }
            _events.AddRange(parsed);
            List<InputEvent> ordered = new List<InputEvent>(_events.GetRange(_next, _events.Count - _next));
            ordered.Sort((a, b) => a.Frame != b.Frame ? a.Frame.CompareTo(b.Frame) : a.Order.CompareTo(b.Order));
            _events.RemoveRange(_next, _events.Count - _next);
            _events.AddRange(ordered);
        }

        internal static void BeginFrame(int frame)
        {
            _pressed.Clear();
            _clicks.Clear();
            Text = string.Empty;
            while (_next < _events.Count && _events[_next].Frame <= frame)
            {
                Apply(_events[_next]);
                _next++;
            }
        }

        internal static void DispatchClicks()
        {
            string[] clicks = _clicks.ToArray();
            _clicks.Clear();
            foreach (string objectName in clicks)
            {
                Click(objectName);
            }
        }

        internal static void Reset()
        {
            _events.Clear();
            _held.Clear();
            _pressed.Clear();
            _axes.Clear();
            _clicks.Clear();
            _next = 0;
            Text = string.Empty;
            MousePosition = Vector3.zero;
        }

        private static void Click(string objectName)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null)
            {
                Debug.LogWarning("Input script: no active object named " + objectName + " to click");
                return;
            }
            Messaging.Send(target, "OnClick", null);
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
            {
                try
                {
                    handler.OnPointerClick(new PointerEventData(EventSystem.current));
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
            foreach (Button button in target.GetComponents<Button>())
            {
                if (button.isActiveAndEnabled)
                {
                    button.onClick.Invoke();
                }
            }
        }

        private static void Apply(InputEvent inputEvent)
        {
            switch (inputEvent.Kind)
            {
                case "key":
                case "mouse":
                    if (inputEvent.Down)
                    {
                        if (_held.Add(inputEvent.Key))
                        {
                            _pressed.Add(inputEvent.Key);
                        }
                    }
                    else
                    {
                        _held.Remove(inputEvent.Key);
                    }
                    break;
                case "axis":
                    _axes[inputEvent.Argument] = inputEvent.Value;
                    break;
                case "click":
                    _clicks.Add(inputEvent.Argument);
                    break;
                default:
                    Text += inputEvent.Argument;
                    break;
            }
        }

        private static InputEvent Parse(string line, int lineNumber)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int frame;
            if (words.Length < 3 || !int.TryParse(words[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out frame))
            {
                throw Bad(lineNumber, line);
            }
            InputEvent inputEvent = new InputEvent { Frame = frame, Order = _sequence++, Kind = words[1].ToLowerInvariant() };
            switch (inputEvent.Kind)
            {
                case "key":
                    KeyCode key;
                    if (words.Length != 4 || !Enum.TryParse(words[2], true, out key))
                    {
                        throw Bad(lineNumber, line);
                    }
                    inputEvent.Key = key;
                    inputEvent.Down = ParseDirection(words[3], lineNumber, line);
                    break;
                case "mouse":
                    int button;
                    if (words.Length != 4 || !int.TryParse(words[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out button) || button < 0 || button > 6)
                    {
                        throw Bad(lineNumber, line);
                    }
                    inputEvent.Key = KeyCode.Mouse0 + button;
                    inputEvent.Down = ParseDirection(words[3], lineNumber, line);
                    break;
                case "axis":
                    float value;
                    if (words.Length < 4 || !float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        throw Bad(lineNumber, line);
                    }
                    inputEvent.Argument = string.Join(" ", words, 2, words.Length - 3);
                    inputEvent.Value = value;
                    break;
                case "click":
                    inputEvent.Argument = RestAfter(line, words[1]).Trim();
                    break;
                case "text":
                    inputEvent.Argument = RestAfter(line, words[1]);
                    break;
                default:
                    throw Bad(lineNumber, line);
            }
            return inputEvent;
        }

        private static string RestAfter(string line, string kindWord)
        {
            int start = line.IndexOf(kindWord, StringComparison.Ordinal) + kindWord.Length;
            return line.Substring(start + 1);
        }

        private static bool ParseDirection(string word, int lineNumber, string line)
        {
            switch (word.ToLowerInvariant())
            {
                case "down":
                    return true;
                case "up":
                    return false;
                default:
                    throw Bad(lineNumber, line);
            }
        }

        private static FormatException Bad(int lineNumber, string line)
        {
            return new FormatException("Input script line " + lineNumber + " is not understood: " + line);
        }

        private sealed class InputEvent
        {
            public int Frame;
            public int Order;
            public string Kind;
            public KeyCode Key;
            public bool Down;
            public string Argument;
            public float Value;
        }
    }
}
