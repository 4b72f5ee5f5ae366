using UnityEngine;

internal sealed class CursorLockService
{
    private bool _cursorUnlocked;

    public bool IsCursorUnlocked()
    {
        return _cursorUnlocked;
    }

    public void SetCursorUnlocked(bool unlocked)
    {
        _cursorUnlocked = unlocked;
        Cursor.lockState = unlocked ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = unlocked;
    }
}
