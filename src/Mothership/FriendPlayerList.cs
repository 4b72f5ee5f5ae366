using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mothership
{
    public sealed class FriendPlayerList : MonoBehaviour
    {
        private sealed class Entry
        {
            public string name;
            public bool online;
            public FriendStatus status;
            public Dictionary<string, string> commands;
            public Action<string, string> onItemClicked;
        }

        private readonly List<Entry> _entries = new List<Entry>();
        private int _visibleCount;

        public void ClearList()
        {
            _entries.Clear();
        }

        internal void AddPlayer(string playerName, bool online, FriendStatus status, Dictionary<string, string> commands, Action<string, string> onItemClicked)
        {
            Entry entry = new Entry();
            entry.name = playerName;
            entry.online = online;
            entry.status = status;
            entry.commands = commands;
            entry.onItemClicked = onItemClicked;
            _entries.Add(entry);
        }

        public void UpdateCommands(string playerName, Dictionary<string, string> commands)
        {
            Entry entry = Find(playerName);
            if (entry != null)
            {
                entry.commands = commands;
            }
        }

        public void UpdateMoverSize()
        {
            _visibleCount = _entries.Count;
        }

        public int GetVisibleCount()
        {
            return _visibleCount;
        }

        public string[] GetPlayerNames()
        {
            string[] names = new string[_entries.Count];
            for (int i = 0; i < _entries.Count; i++)
            {
                names[i] = _entries[i].name;
            }
            return names;
        }

        public bool SelectCommand(string playerName, string command)
        {
            Entry entry = Find(playerName);
            if (entry == null || entry.commands == null || !entry.commands.ContainsKey(command))
            {
                return false;
            }
            entry.onItemClicked(playerName, command);
            return true;
        }

        private Entry Find(string playerName)
        {
            return _entries.Find(e => e.name == playerName);
        }
    }
}
