using System.Collections.Generic;
using Svelto.Ticker;
using UnityEngine;

internal sealed class HoverBladeManager : ITickable
{
    private const float ROTATION_THRESHOLD_DEGREES = 5f;

    private readonly List<CubeHoverBlade> _hoverBlades = new List<CubeHoverBlade>();
    private readonly List<float> _centresOfMass = new List<float>();
    private CameraAngleTracker _cameraTracker;
    private Transform _machineTransform;
    private Vector3 _previousDirection = Vector3.forward;

    public void InitialiseHoverBlades(GameObject machine, ITicker ticker, CameraAngleTracker cameraTracker)
    {
        _cameraTracker = cameraTracker;
        InitialiseHoverBlades(machine, ticker);
    }

    public void InitialiseHoverBlades(GameObject machine, ITicker ticker)
    {
        _machineTransform = machine.transform;
        _hoverBlades.Clear();
        _hoverBlades.AddRange(machine.GetComponentsInChildren<CubeHoverBlade>(true));
        for (int i = 0; i < _hoverBlades.Count; i++)
        {
            _hoverBlades[i].manager = this;
            _hoverBlades[i].numHoverBlades = _hoverBlades.Count;
        }
        if (_hoverBlades.Count > 0)
        {
            ticker.Add(this);
        }
    }

    public float GetHoverHeight(CubeHoverBlade asking)
    {
        float total = 0f;
        int count = 0;
        for (int i = 0; i < _hoverBlades.Count; i++)
        {
            if (_hoverBlades[i] != asking && _hoverBlades[i].isActiveAndEnabled)
            {
                total += _hoverBlades[i].GetDesiredHoverHeight();
                count++;
            }
        }
        if (count == 0)
        {
            return asking != null ? asking.GetDesiredHoverHeight() : 0f;
        }
        return total / count;
    }

    public void SetCubeHoverBladeCOM(float comOffset)
    {
        _centresOfMass.Add(comOffset);
    }

    public float GetCubeHoverBladeLowestCenter()
    {
        float lowest = float.MaxValue;
        for (int i = 0; i < _centresOfMass.Count; i++)
        {
            lowest = Mathf.Min(lowest, _centresOfMass[i]);
        }
        return _centresOfMass.Count > 0 ? lowest : 0f;
    }

    public void Tick(float deltaSec)
    {
        if (_machineTransform == null)
        {
            return;
        }
        Vector3 machineForward = Vector3.ProjectOnPlane(_machineTransform.forward, Vector3.up).normalized;
        Vector3 desiredForward = machineForward;
        if (_cameraTracker != null && _cameraTracker.IsCameraControlActive())
        {
            Vector3 cameraForward = Vector3.ProjectOnPlane(_cameraTracker.GetCameraForward(), Vector3.up);
            if (cameraForward.sqrMagnitude > 0f)
            {
                desiredForward = cameraForward.normalized;
            }
        }
        Vector3 desiredRight = Vector3.Cross(Vector3.up, desiredForward);
        float angleToStraight = SignedYaw(machineForward, desiredForward);
        float angleToPrevious = SignedYaw(_previousDirection, desiredForward);
        bool isRotating = Mathf.Abs(angleToStraight) > ROTATION_THRESHOLD_DEGREES;
        _previousDirection = desiredForward;
        for (int i = 0; i < _hoverBlades.Count; i++)
        {
            _hoverBlades[i].SetMovementDirectionParams(desiredForward, desiredRight, angleToStraight, angleToPrevious, isRotating);
        }
    }

    private static float SignedYaw(Vector3 from, Vector3 to)
    {
        float angle = Vector3.Angle(from, to);
        return Vector3.Dot(Vector3.up, Vector3.Cross(from, to)) < 0f ? -angle : angle;
    }
}
