/*
 * Adds and removes listeners for int, int-with-string and int-pair notifications, and publishes
 * int pairs.
 */
using System;

internal interface CombatEventSource
{
    void AddIntListener(Action<int> listener);
    void RemoveIntListener(Action<int> listener);
    void AddStringListener(Action<int, string> listener);
    void RemoveStringListener(Action<int, string> listener);
    void AddIntPairListener(Action<int, int> listener);
    void RemoveIntPairListener(Action<int, int> listener);
    /// <summary>
    /// Of the three channels, only the int-pair one has a publish method here.
    /// </summary>
    void PublishIntPair(int first, int second);
}
