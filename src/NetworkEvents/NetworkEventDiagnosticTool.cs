/*
 * Counts network events sent and received per event, in calls and payload bytes, and draws the
 * send figures as an on-screen table. SendEventToServer creates its counters on demand, while
 * ReceiveEvent only updates counters that RegisterEvent created. LateUpdate accumulates frame time
 * and, once more than a second has passed, ClearAll closes the interval on every tracked counter.
 * Closing an interval moves the current totals into last and raises the peaks. OnGUI reads the
 * send counters on each GUI pass, sorts them by peak count and adds a summed row.
 */
namespace NetworkEvents
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    internal sealed class NetworkEventDiagnosticTool : MonoBehaviour
    {
        /// <summary>
        /// Seconds accumulated since the last interval close; it is reset to zero rather than
        /// reduced by one, so any time past the second is dropped.
        /// </summary>
        private float _resetTimer;
        private Dictionary<NetworkEvent, EventCounter> _sendEventCount = new Dictionary<NetworkEvent, EventCounter>();
        private Dictionary<NetworkEvent, EventCounter> _receiveEventCount = new Dictionary<NetworkEvent, EventCounter>();
        /// <summary>
        /// Events ever seen, which ClearAll walks to reach the counters; the Contains checks keep
        /// duplicates out.
        /// </summary>
        private List<NetworkEvent> _sentEvents = new List<NetworkEvent>();
        private List<NetworkEvent> _receiveEvents = new List<NetworkEvent>();

        public void RegisterEvent(NetworkEvent networkEvent)
        {
            if (!this._receiveEvents.Contains(networkEvent))
            {
                this._receiveEvents.Add(networkEvent);
            }
            // This always replaces the counter, so registering an event again discards its
            // current, last and peak figures.
            this._receiveEventCount[networkEvent] = new EventCounter();
        }

        public void SendEventToServer(NetworkEvent networkEvent, byte[] data)
        {
            if (!this._sentEvents.Contains(networkEvent))
            {
                this._sentEvents.Add(networkEvent);
            }
            if (!this._sendEventCount.ContainsKey(networkEvent))
            {
                this._sendEventCount.Add(networkEvent, new EventCounter());
            }
            // Each call adds one to the count and the payload length to the bytes, so two sends of
            // 40 and 60 bytes give a count of 2 and 100 bytes.
            this._sendEventCount[networkEvent].CurrentCount++;
            this._sendEventCount[networkEvent].CurrentBytes += data.Length;
        }

        public void ReceiveEvent(NetworkEvent networkEvent, byte[] data)
        {
            // The event must be registered first, since the Dictionary indexer throws
            // KeyNotFoundException on a missing key.
            this._receiveEventCount[networkEvent].CurrentCount++;
            this._receiveEventCount[networkEvent].CurrentBytes += data.Length;
        }

        private void LateUpdate()
        {
            this._resetTimer += Time.deltaTime;
            // The test is strictly greater than one second: with 0.4 s frames the timer reads 0.4,
            // 0.8 and 1.2, and the interval closes on the third frame.
            if (this._resetTimer > 1f)
            {
                this.ClearAll();
                this._resetTimer = 0f;
            }
        }

        private void OnGUI()
        {
            List<KeyValuePair<NetworkEvent, EventCounter>> sortedEvents = this._sendEventCount.ToList<KeyValuePair<NetworkEvent, EventCounter>>();
            // Sorted descending by peak count, so the busiest events are listed first.
            sortedEvents.Sort((a, b) => b.Value.PeakCount.CompareTo(a.Value.PeakCount));
            EventCounter total = new EventCounter();
            foreach (KeyValuePair<NetworkEvent, EventCounter> entry in sortedEvents)
            {
                GUILayout.Label(entry.Key.ToString(), new GUILayoutOption[0]);
                GUILayout.Label(StringResolver.ResolveString(0x5a83209c) + entry.Value.CurrentCount.ToString() + StringResolver.ResolveString(0x5a83b529) + entry.Value.LastCount.ToString() + StringResolver.ResolveString(0x5a83b529) + entry.Value.PeakCount.ToString() + StringResolver.ResolveString(0x5a83209c) + entry.Value.CurrentBytes.ToString() + StringResolver.ResolveString(0x5a83b529) + entry.Value.LastBytes.ToString() + StringResolver.ResolveString(0x5a83b529) + entry.Value.PeakBytes.ToString(), new GUILayoutOption[0]);
                // The totals sum each event's own peak, which can exceed the highest combined
                // traffic of any single interval.
                total.CurrentCount += entry.Value.CurrentCount;
                total.CurrentBytes += entry.Value.CurrentBytes;
                total.LastCount += entry.Value.LastCount;
                total.LastBytes += entry.Value.LastBytes;
                total.PeakCount += entry.Value.PeakCount;
                total.PeakBytes += entry.Value.PeakBytes;
            }
            GUILayout.Label(StringResolver.ResolveString(0x5a832084), new GUILayoutOption[0]);
            GUILayout.Label(StringResolver.ResolveString(0x5a83209c) + total.CurrentCount.ToString() + StringResolver.ResolveString(0x5a83b529) + total.LastCount.ToString() + StringResolver.ResolveString(0x5a83b529) + total.PeakCount.ToString() + StringResolver.ResolveString(0x5a83209c) + total.CurrentBytes.ToString() + StringResolver.ResolveString(0x5a83b529) + total.LastBytes.ToString() + StringResolver.ResolveString(0x5a83b529) + total.PeakBytes.ToString(), new GUILayoutOption[0]);
        }

        private void ClearAll()
        {
            foreach (NetworkEvent sentEvent in this._sentEvents)
            {
                if (this._sendEventCount.ContainsKey(sentEvent))
                {
                    this._sendEventCount[sentEvent].EndInterval();
                }
            }
            foreach (NetworkEvent receiveEvent in this._receiveEvents)
            {
                if (this._receiveEventCount.ContainsKey(receiveEvent))
                {
                    this._receiveEventCount[receiveEvent].EndInterval();
                }
            }
        }

        /// <summary>
        /// Per-event tallies: current covers the open interval, last holds the previous one, and
        /// peak holds the largest closed interval.
        /// </summary>
        private sealed class EventCounter
        {
            public int CurrentCount;
            public int CurrentBytes;
            public int LastCount;
            public int LastBytes;
            public int PeakCount;
            public int PeakBytes;

            /// <summary>
            /// For example, current 5 calls and 120 bytes with a peak of 3 calls gives last 5 and
            /// peak 5, then current resets to 0; peaks only rise.
            /// </summary>
            public void EndInterval()
            {
                this.LastCount = this.CurrentCount;
                this.LastBytes = this.CurrentBytes;
                if (this.CurrentCount > this.PeakCount)
                {
                    this.PeakCount = this.CurrentCount;
                }
                if (this.CurrentBytes > this.PeakBytes)
                {
                    this.PeakBytes = this.CurrentBytes;
                }
                this.CurrentCount = 0;
                this.CurrentBytes = 0;
            }
        }
    }
}
