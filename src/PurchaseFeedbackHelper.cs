using UnityEngine;

internal static class PurchaseFeedbackHelper
{
    private static float _lastSelectorOpenTime = -1f;
    private static float _lastBundleTapTime = -1f;

    public static void OnCubeSelectorScreenOpen()
    {
        _lastSelectorOpenTime = Time.time;
    }

    public static void PlayBundleButtonTap()
    {
        _lastBundleTapTime = Time.time;
    }
}
