/*
 * Inspector-set kill reward values: one reward multiplier and two kill-count caps.
 */
using UnityEngine;

public sealed class KillTrackerData : MonoBehaviour
{
    public float multiplayerRewardBonus = 2.0f;
    public int maxKillCount = 100;
    public int rewardMaxKillCount = 25;
}
