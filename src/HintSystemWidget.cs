using UnityEngine;

public sealed class HintSystemWidget : MonoBehaviour
{
    public UILabel hintLabel;
    public float HintDuration = 5f;

    private bool _showingHint;
    private float _timeLeft;

    public bool ShowingHint
    {
        get { return _showingHint; }
    }

    public void ShowHint(Hint hint)
    {
        if (hintLabel != null)
        {
            hintLabel.text = hint.DisplayText;
        }
        if (!string.IsNullOrEmpty(hint.SoundEvent))
        {
            Fabric.EventManager.Instance.PostEvent(hint.SoundEvent);
        }
        _showingHint = true;
        _timeLeft = HintDuration;
        base.gameObject.SetActive(true);
    }

    public void HideHint()
    {
        _showingHint = false;
        _timeLeft = 0f;
        base.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (!_showingHint)
        {
            return;
        }
        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0f)
        {
            HideHint();
        }
    }
}
