using UnityEngine;

internal sealed class AutoQualityChooser
{
    public const string QualityLevelKey = "QualityLevel";

    private static readonly float[] _minimumKbps = { 0f, 1000f, 4000f };
    private static readonly int[] _maximumPing = { int.MaxValue, 200, 80 };

    public void CalculateQualityLevels(float downloadSpeedKbps, int ping)
    {
        if (PlayerPrefs.HasKey(QualityLevelKey))
        {
            return;
        }
        int level = 0;
        for (int i = _minimumKbps.Length - 1; i > 0; i--)
        {
            if (downloadSpeedKbps >= _minimumKbps[i] && ping <= _maximumPing[i])
            {
                level = i;
                break;
            }
        }
        PlayerPrefs.SetInt(QualityLevelKey, level);
    }
}
