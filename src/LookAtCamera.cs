/*
 * Turns this object toward the frontmost perspective camera every frame, optionally flipping it
 * 180° around world Y and keeping only its yaw.
 */
using UnityEngine;

public sealed class LookAtCamera : MonoBehaviour
{
    private Transform CameraT;
    public bool flipAroundYAxis = true;

    private Transform T;

    public bool lockY = false;

    // Use this for initialization
    private void Start()
    {
        // Orthographic cameras are skipped; the null check accepts the first perspective camera
        // even if its depth is negative, and later ones replace it only with a higher depth.
        float bestDepth = 0;
        foreach (Camera c in Camera.allCameras)
        {
            if (!c.orthographic)
            {
                if (CameraT == null || c.depth > bestDepth)
                {
                    CameraT = c.transform;
                    bestDepth = c.depth;
                }
            }
        }

        T = transform;
    }

    // Update is called once per frame
    private void Update()
    {
        T.LookAt(CameraT);

        if (flipAroundYAxis)
        {
            T.rotation = Quaternion.Euler(0f, 180f, 0f)*T.rotation;
        }

        if (lockY)
        {
            T.rotation = Quaternion.Euler(0f, T.rotation.eulerAngles.y, 0f);
        }
    }
}
