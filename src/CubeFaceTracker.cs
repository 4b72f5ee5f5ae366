/*
 * Keeps a cube face selection, a hold timer and a block of public movement and leg fields that
 * only the constructor sets, taking startPosition from the given transform. Setting the face also
 * sets the axis-face flag, and holds are stamped with Time.time so that the threshold check can
 * measure elapsed seconds.
 */
using UnityEngine;

/// <summary>
/// Tracks the face of a cube, its movement values and how long it has been held.
/// </summary>
sealed class CubeFaceTracker
{
    public bool IsRotating;
    public float Speed;
    public float Duration;
    public bool IsFlipped;
    public bool IsLocked;
    public bool IsSnapped;

    CubeFace face;
    bool held;
    float heldSince;
    float holdThreshold;
    bool axisFace;

    public Vector3 offset = Vector3.zero;
    public float scale = 1f;
    public Vector3 targetPosition = Vector3.zero;
    public Vector3 startPosition = Vector3.zero;
    public Vector3 lastPosition = Vector3.zero;
    public Vector3 velocity = Vector3.zero;
    public bool firstStepDone;
    public bool isPlanted;
    public float legDistFromCenter;
    public float lastLegVelocity;
    public Vector3 lastLegPoint = Vector3.zero;
    public Vector3 lastLegPointDelta = Vector3.zero;
    public Vector3 rayCastResult = Vector3.zero;
    public Vector3 lastValidResult = Vector3.zero;

    public CubeFaceTracker(Transform transform, float holdThreshold)
    {
        startPosition = transform.position;
        this.holdThreshold = holdThreshold;
    }

    public bool IsAxisFace()
    {
        return axisFace;
    }

    void SetAxisFace(bool value)
    {
        axisFace = value;
    }

    public CubeFace GetFace()
    {
        return face;
    }

    public void SetFace(CubeFace value)
    {
        face = value;
        // Only Front and Back count as axis faces, and any other face clears the flag.
        SetAxisFace(face == CubeFace.Front || face == CubeFace.Back);
    }

    public bool IsHeld()
    {
        return held;
    }

    public void SetHeld(bool value)
    {
        // The start time is taken only when held goes from false to true, so calling SetHeld(true)
        // again while held keeps the first start time.
        if (value && !held)
        {
            heldSince = Time.time;
        }

        held = value;
    }

    public void SetLegActive(bool active)
    {
        isPlanted = active;
        SetHeld(active);
    }

    public bool HasHeldLongEnough()
    {
        // The comparison is strict. With a 0.5 threshold and a hold starting at 2.0, this is true
        // at any time after 2.5, and it is false whenever the face is not held.
        return held && Time.time - heldSince > holdThreshold;
    }
}
