/*
 * Measures the speed of a rigidbody's world centre of mass for cube speedometers found under it
 * and pushes it to subscribers. Init links those speedometers, sizes a sample buffer and registers
 * with the ticker. Each tick tracks whether the object is active and reports visibility changes.
 * Every sample interval, it stores distance over wall-clock time in a ring buffer and reports the
 * buffer average.
 */
using System;
using Svelto.Ticker;
using UnityEngine;

internal class SpeedometerSampler : ITickable
{
    float _speedometerTimer;
    bool _isActive;
    System.DateTime _timeInMSsincePreviousSpeedCheck;
    Vector3 _pointOfMassAtLastCheckInWorldSpaceFloatingNot;
    Rigidbody _rigidbody;

    GameObject _rigidbodyGameObject;

    float[] _speedOverLastMeasurements;
    Int32 _speedOverLastMeasurementsIndex;

    #region Event Register Sub-System

    private Action<float> _onSpeedChange = ignore => { };
    private Action<bool> _onVisibilityChange = ignore => { };

    #endregion

    public SpeedometerSampler()
    {

    }

    protected virtual Int32 SampleCount()
    {
        return 1;
    }

    protected virtual float SampleInterval()
    {
        return 0.12f;
    }

    public virtual void Init(Rigidbody cubeRigidbody, ITicker ticker)
    {
        // With no speedometers, Init returns early: _rigidbody stays null and the sampler is never
        // added to the ticker.
        CubeSpeedometer[] speedos = cubeRigidbody.GetComponentsInChildren<CubeSpeedometer>();
        if (speedos.Length == 0)
        {
            return;
        }

        for (int i = 0; i < speedos.Length; ++i)
        {
            speedos[i].SetSpeedometerManager(this);
        }

        // The buffer is sized from SampleCount once, so an override must keep returning the same
        // value.
        _speedOverLastMeasurements = new float[SampleCount()];

        _rigidbody = cubeRigidbody;
        _rigidbodyGameObject = _rigidbody.gameObject;

        UpdateSpeednessTimeStandards();

        ticker.Add(this);
    }

    public void Subscribe(Action<float> speedChange, Action<bool> visibilityChange)
    {
        _onSpeedChange += speedChange;
        _onVisibilityChange += visibilityChange;
        // A new subscriber gets the current visibility at once.
        visibilityChange(_isActive);
    }

    public void Unsubscribe(Action<float> speedChange, Action<bool> visibilityChange)
    {
        _onSpeedChange -= speedChange;
        _onVisibilityChange -= visibilityChange;
    }

    public void Tick(float refreshDelta)
    {
        if (_rigidbody != null)
        {
            if (_rigidbodyGameObject.activeInHierarchy != _isActive)
            {
                _isActive = _rigidbodyGameObject.activeInHierarchy;
                _onVisibilityChange(_isActive);

                // Re-baselines on becoming active so the time spent inactive is not folded into
                // the next speed sample.
                if (_isActive)
                {
                    UpdateSpeednessTimeStandards();
                }
            }

            if (_isActive)
            {
                _speedometerTimer += refreshDelta;

                if (_speedometerTimer > SampleInterval())
                {
                    HandleRateChange();
                    // The timer is reset to zero rather than reduced by the interval, so any time
                    // past 0.12 s is dropped.
                    _speedometerTimer = 0;
                }
            }
        }

    }

    #region Technique Methods

    void UpdateSpeednessTimeStandards()
    {
        _speedometerTimer = 0;
        _pointOfMassAtLastCheckInWorldSpaceFloatingNot = _rigidbody.worldCenterOfMass;
        _timeInMSsincePreviousSpeedCheck = System.DateTime.UtcNow;

        for (int i = 0; i < SampleCount(); ++i)
        {
            _speedOverLastMeasurements[i] = 0;
        }
    }

    void HandleRateChange()
    {
        System.DateTime timestamp;
        Single average;
        Vector3 pointOfMassAtLastCheck;

        {
            timestamp = System.DateTime.UtcNow;
            pointOfMassAtLastCheck = _rigidbody.worldCenterOfMass;

            // Speed is distance over elapsed wall-clock seconds from DateTime.UtcNow, not the tick
            // delta: moving 3 units in 0.15 s stores 20.
            _speedOverLastMeasurements[_speedOverLastMeasurementsIndex] = (Single)((pointOfMassAtLastCheck - _pointOfMassAtLastCheckInWorldSpaceFloatingNot).magnitude / (timestamp - _timeInMSsincePreviousSpeedCheck).TotalSeconds);
            _speedOverLastMeasurementsIndex = (_speedOverLastMeasurementsIndex + 1) % SampleCount();

            average = 0;
            for (int i = 0; i < SampleCount(); ++i)
            {
                average += _speedOverLastMeasurements[i];
            }

            // The average covers all slots, zeroed ones included: with four slots and a first
            // sample of 20 it reports 5 until the buffer fills, while the default single slot
            // reports the latest sample.
            _onSpeedChange(average / SampleCount());

            _timeInMSsincePreviousSpeedCheck = timestamp;
            _pointOfMassAtLastCheckInWorldSpaceFloatingNot = pointOfMassAtLastCheck;
        }
    }

    #endregion
}
