/*
 * Serializable settings for one hint: its text, the events that make it appear, stop or pause, its
 * priority, where it may show and its sound. The non-serialized fields track runtime state.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class Hint
{
    public string DisplayText = string.Empty;
    public HintType DisplayAfterEvent;
    public HintType DisplayUntilEvent;
    public bool HideImmediatleyAfterCompleted = true;
    public float IndividualReshowTime = -1;
    public float InitialWaitAfterBecomingAvailable = -1;
    [NonSerialized]
    public bool IsActive;
    public bool NeverDisable = false;
    public HintType PauseAfterEvent;
    public int Priority = 0;
    public bool ShowInDropship = true;
    public bool ShowInMultiplayer = true;
    public bool ShowInSingleplayer = true;
    public string SoundEvent = string.Empty;
    [NonSerialized]
    public float TimeMadeAvailable = 0f;
    [NonSerialized]
    public float TimeLastDisplayed = float.MinValue;

    /// <summary>
    /// True when the event matches any of the hint's three event fields: show after, show until or
    /// pause after.
    /// </summary>
    public bool IsOfType(HintType hintType)
    {
        bool isOfType = hintType == DisplayAfterEvent
            || hintType == DisplayUntilEvent
            || hintType == PauseAfterEvent;
        return isOfType;
    }
}
