// Stand-in for the Photon client's Hashtable: a dictionary of object keys and values whose indexer answers null for a missing key.
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable()
        {
        }

        public Hashtable(int capacity) : base(capacity)
        {
        }

        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set
            {
                base[key] = value;
            }
        }

        public new IEnumerator<DictionaryEntry> GetEnumerator()
        {
            foreach (KeyValuePair<object, object> pair in (Dictionary<object, object>)this)
            {
                yield return new DictionaryEntry(pair.Key, pair.Value);
            }
        }

        public override string ToString()
        {
            List<string> entries = new List<string>();
            foreach (KeyValuePair<object, object> pair in (Dictionary<object, object>)this)
            {
                entries.Add(pair.Key + "=" + pair.Value);
            }
            return "{" + string.Join(", ", entries) + "}";
        }
    }
}
