using UnityEngine;

internal abstract class CrosshairViewBase
{
    const float HIT_MARKER_DURATION = 0.3f;

    protected CrosshairViewBase(GameObject defaultCrosshair, GameObject damageCrosshair, GameObject shieldHitCrosshair, GameObject noFireCrosshair, GameObject moveablePart, CrosshairView crosshairView, CrosshairWidget crosshairWidget, float maxRange)
    {
        _defaultCrosshair = defaultCrosshair;
        _damageCrosshair = damageCrosshair;
        _shieldHitCrosshair = shieldHitCrosshair;
        _noFireCrosshair = noFireCrosshair;
        _moveablePart = moveablePart;
        _crosshairView = crosshairView;
        _crosshairWidget = crosshairWidget;
        _maxRange = maxRange;
        _lastHitTime = float.MinValue;

        _crosshairView.OnCrosshairMessage(OnCubeHit);
    }

    internal virtual void Update()
    {
        bool showHit = Time.time - _lastHitTime < HIT_MARKER_DURATION;
        bool noFire = _crosshairView.allyHit || IsAimPointOutOfRange();

        SetActive(_noFireCrosshair, noFire);
        SetActive(_defaultCrosshair, !noFire && !showHit);
        SetActive(_damageCrosshair, !noFire && showHit && !_lastHitWasShield);
        SetActive(_shieldHitCrosshair, !noFire && showHit && _lastHitWasShield);

        if (_moveablePart != null)
        {
            _moveablePart.transform.localScale = Vector3.one * (1f + _crosshairView.accuracyModifier);
        }
    }

    bool IsAimPointOutOfRange()
    {
        if (_maxRange <= 0f)
        {
            return false;
        }
        Camera camera = Camera.main;
        if (camera == null)
        {
            return false;
        }
        return Vector3.Distance(camera.transform.position, _crosshairView.aimPoint) > _maxRange;
    }

    void OnCubeHit(bool shieldHit)
    {
        if (_crosshairWidget != null && _crosshairWidget.gameObject.activeInHierarchy == false)
        {
            return;
        }
        _lastHitTime = Time.time;
        _lastHitWasShield = shieldHit;
    }

    static void SetActive(GameObject gameObject, bool active)
    {
        if (gameObject != null && gameObject.activeSelf != active)
        {
            gameObject.SetActive(active);
        }
    }

    readonly GameObject _defaultCrosshair;
    readonly GameObject _damageCrosshair;
    readonly GameObject _shieldHitCrosshair;
    readonly GameObject _noFireCrosshair;
    readonly GameObject _moveablePart;
    readonly CrosshairView _crosshairView;
    readonly CrosshairWidget _crosshairWidget;
    readonly float _maxRange;
    float _lastHitTime;
    bool _lastHitWasShield;
}
