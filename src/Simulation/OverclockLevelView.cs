using UnityEngine;

namespace Simulation
{
    public sealed class OverclockLevelView : MonoBehaviour
    {
        public bool activeMode { get; private set; }
        public uint level { get; private set; }
        public int clockCycles { get; private set; }
        public float maxClockCycles { get; private set; }

        public void SwitchToActiveMode()
        {
            activeMode = true;
        }

        public void UpdateClockCycles(int cycles, float maxCycles)
        {
            clockCycles = cycles;
            maxClockCycles = maxCycles;
        }

        public void LevelUp(uint newLevel)
        {
            level = newLevel;
            clockCycles = 0;
        }

        public void Reset(uint newLevel)
        {
            level = newLevel;
            clockCycles = 0;
        }
    }
}
