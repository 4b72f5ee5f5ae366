using System;
using UnityEngine;

internal sealed class TeleportCooldownController : ITeleportCooldownController
{
    private const float COOLDOWN_SECONDS = 10f;

    private float _cooldownEndTime = float.MinValue;
    private bool _cooldownActive;
    private bool _attemptInProgress;
    private bool _attemptAllowed;

    public event Action OnCooldownRestart;
    public event Action OnTeleportAttemptStart;
    public event Action OnTeleportAttemptEnd;
    public event Action OnCooldownDeactivated;

    public float GetCooldownTime()
    {
        UpdateCooldown();
        return _cooldownActive ? _cooldownEndTime - Time.time : 0f;
    }

    public bool TeleportIsAllowed()
    {
        UpdateCooldown();
        return !_cooldownActive;
    }

    public void TeleportAttemptStarted()
    {
        if (_attemptInProgress)
        {
            return;
        }
        _attemptInProgress = true;
        _attemptAllowed = TeleportIsAllowed();
        Raise(OnTeleportAttemptStart);
    }

    public void TeleportAttemptEnded()
    {
        if (!_attemptInProgress)
        {
            return;
        }
        _attemptInProgress = false;
        Raise(OnTeleportAttemptEnd);
        if (!_attemptAllowed)
        {
            return;
        }
        _cooldownEndTime = Time.time + COOLDOWN_SECONDS;
        _cooldownActive = true;
        Raise(OnCooldownRestart);
    }

    private void UpdateCooldown()
    {
        if (_cooldownActive && Time.time >= _cooldownEndTime)
        {
            _cooldownActive = false;
            Raise(OnCooldownDeactivated);
        }
    }

    private static void Raise(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }
}
