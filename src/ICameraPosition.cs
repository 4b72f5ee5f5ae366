/*
 * Supplies the camera's orientation as a Quaternion.
 */
using UnityEngine;

public interface ICameraPosition
{
    Quaternion GetCameraOrientation();
}
