using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

public sealed class HintSystemWidget : MonoBehaviour, IDependencyInjectable
{
    public UILabel hintLabel;
    public float HintDuration = 5f;
    public List<Hint> hints = new List<Hint>();
    public float delayBetweenHints = 1f;

    private bool _showingHint;
    private float _timeLeft;

    [Inject]
    internal HintController Controller { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Controller.HintWidget = this;
        Controller.Initialize(hints, delayBetweenHints);
    }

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
