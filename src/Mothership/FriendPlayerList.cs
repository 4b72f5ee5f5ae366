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
            public GameObject row;
        }

        private readonly List<Entry> _entries = new List<Entry>();
        private int _visibleCount;

        public void ClearList()
        {
            foreach (Entry entry in _entries)
            {
                DestroyImmediate(entry.row);
            }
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
            AddCommandButtons(entry);
        }

        public void UpdateCommands(string playerName, Dictionary<string, string> commands)
        {
            Entry entry = Find(playerName);
            if (entry != null)
            {
                entry.commands = commands;
                AddCommandButtons(entry);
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

        private void AddCommandButtons(Entry entry)
        {
            if (entry.row == null)
            {
                entry.row = new GameObject(entry.name);
                entry.row.transform.SetParent(transform);
            }
            for (int i = 0; i < entry.row.transform.childCount; i++)
            {
                GameObject button = entry.row.transform.GetChild(i).gameObject;
                button.SetActive(entry.commands.ContainsKey(button.name.Substring(entry.name.Length)));
            }
            foreach (string command in entry.commands.Keys)
            {
                if (entry.row.transform.Find(entry.name + command) == null)
                {
                    GameObject button = new GameObject(entry.name + command);
                    button.transform.SetParent(entry.row.transform);
                    string chosen = command;
                    button.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => entry.onItemClicked(entry.name, chosen)));
                }
            }
        }

        private Entry Find(string playerName)
        {
            return _entries.Find(e => e.name == playerName);
        }
    }
}
