// Stand-in for the overlay app's game-events library wrapper: handles with info categories, info keys set in transactions, triggered events recorded in Events; nothing leaves the process.
using System;
using System.Collections.Generic;

namespace OWGameEvents
{
    public static class OwGameEventsDllWrapper
    {
        public struct Key
        {
            public string Name;
            public uint Size;
        }

        public struct OwGameEvent
        {
            public string Name;
            public string Data;

            public void SetName(string name)
            {
                Name = name;
            }

            public void SetData(string data)
            {
                Data = data;
            }
        }

        public sealed class OwGameInfoCategory : IDisposable
        {
            private Key[] _keys;

            public OwGameInfoCategory(string name, Key[] keys)
            {
                Name = name;
                _keys = keys;
            }

            public string Name { get; private set; }

            public Key[] Keys
            {
                get { return _keys; }
            }

            public void Dispose()
            {
                _keys = null;
            }
        }

        private sealed class Session
        {
            public uint AppId;
            public readonly Dictionary<string, Dictionary<string, uint>> Categories = new Dictionary<string, Dictionary<string, uint>>();
            public readonly Dictionary<string, string> Info = new Dictionary<string, string>();
            public Dictionary<string, string> Pending;
        }

        private static readonly Dictionary<IntPtr, Session> _sessions = new Dictionary<IntPtr, Session>();
        private static readonly List<OwGameEvent> _events = new List<OwGameEvent>();
        private static long _nextHandle = 1;

        public static string LoggerPath { get; private set; }

        public static IList<OwGameEvent> Events
        {
            get { return _events.AsReadOnly(); }
        }

        public static void owgame_events_turn_on_logger(string path)
        {
            LoggerPath = path;
        }

        public static int owgame_events_create(uint appId, uint categoryCount, OwGameInfoCategory[] categories, ref IntPtr handle)
        {
            Session session = new Session();
            session.AppId = appId;
            for (int i = 0; i < categoryCount && i < categories.Length; i++)
            {
                Dictionary<string, uint> keys = new Dictionary<string, uint>();
                Key[] categoryKeys = categories[i].Keys;
                for (int k = 0; categoryKeys != null && k < categoryKeys.Length; k++)
                {
                    keys[categoryKeys[k].Name] = categoryKeys[k].Size;
                }
                session.Categories[categories[i].Name] = keys;
            }
            handle = new IntPtr(_nextHandle++);
            _sessions[handle] = session;
            return 0;
        }

        public static int owgame_events_close(IntPtr handle)
        {
            return _sessions.Remove(handle) ? 0 : 1;
        }

        public static int owgame_events_begin_info_transaction(IntPtr handle)
        {
            Session session;
            if (!_sessions.TryGetValue(handle, out session))
            {
                return 1;
            }
            session.Pending = new Dictionary<string, string>();
            return 0;
        }

        public static int owgame_events_set_info_key(IntPtr handle, string category, string key, uint length, string value)
        {
            Session session;
            Dictionary<string, uint> keys;
            uint size;
            if (!_sessions.TryGetValue(handle, out session) || !session.Categories.TryGetValue(category, out keys) || !keys.TryGetValue(key, out size))
            {
                return 1;
            }
            string stored = value == null ? string.Empty : value.Substring(0, (int)Math.Min(Math.Min(length, size), (uint)value.Length));
            Dictionary<string, string> target = session.Pending ?? session.Info;
            target[category + "." + key] = stored;
            return 0;
        }

        public static int owgame_events_commit_info_transaction(IntPtr handle)
        {
            Session session;
            if (!_sessions.TryGetValue(handle, out session) || session.Pending == null)
            {
                return 1;
            }
            foreach (KeyValuePair<string, string> entry in session.Pending)
            {
                session.Info[entry.Key] = entry.Value;
            }
            session.Pending = null;
            return 0;
        }

        public static int owgame_events_trigger_event(IntPtr handle, ref OwGameEvent gameEvent)
        {
            _events.Add(gameEvent);
            return 0;
        }
    }
}
