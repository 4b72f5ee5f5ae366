/*
 * Serialisable diminishing returns settings for movement parts, with defaults of 4, 12 and 1, and
 * a scale of zero.
 */
using System;

namespace Simulation.Hardware.Movement
{
    /// <summary>
    /// Serialisable diminishing returns parameters for movement parts.
    /// </summary>
    [Serializable]
    public class SerializableDiminishingReturnsParams
    {
        public float diminishingReturnsScale;
        public int numValidItems = 4;
        public int numItemsMinScale = 12;
        public float diminishingReturnsStart = 1f;
    }
}
