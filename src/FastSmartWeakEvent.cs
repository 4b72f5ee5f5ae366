using System;
using System.Collections.Generic;
using System.Reflection;

namespace SmartWeakEvent
{
    internal sealed class FastSmartWeakEvent<T> where T : Delegate
    {
        private sealed class Entry
        {
            public WeakReference Target;
            public MethodInfo Method;
            public Delegate StaticHandler;
        }

        private readonly List<Entry> _entries = new List<Entry>();

        public void Add(T handler)
        {
            if (handler == null)
            {
                return;
            }
            foreach (Delegate single in handler.GetInvocationList())
            {
                Entry entry = new Entry();
                if (single.Target == null)
                {
                    entry.StaticHandler = single;
                }
                else
                {
                    entry.Target = new WeakReference(single.Target);
                    entry.Method = single.Method;
                }
                _entries.Add(entry);
            }
        }

        public void Remove(T handler)
        {
            if (handler == null)
            {
                return;
            }
            foreach (Delegate single in handler.GetInvocationList())
            {
                for (int i = _entries.Count - 1; i >= 0; i--)
                {
                    Entry entry = _entries[i];
                    bool matches = entry.StaticHandler != null
                        ? entry.StaticHandler.Equals(single)
                        : entry.Method == single.Method && ReferenceEquals(entry.Target.Target, single.Target);
                    if (matches)
                    {
                        _entries.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        public void Raise(object sender, EventArgs e)
        {
            object[] arguments = new object[] { sender, e };
            foreach (Entry entry in _entries.ToArray())
            {
                if (entry.StaticHandler != null)
                {
                    entry.StaticHandler.DynamicInvoke(arguments);
                    continue;
                }
                object target = entry.Target.Target;
                if (target == null)
                {
                    _entries.Remove(entry);
                }
                else
                {
                    entry.Method.Invoke(target, arguments);
                }
            }
        }
    }
}
