using UnityEngine;

internal sealed class ZoomProvider
{
    private const float DEFAULT_FIELD_OF_VIEW = 60f;

    public float level
    {
        get
        {
            Camera camera = Camera.main;
            if (camera == null || camera.fieldOfView <= 0f)
            {
                return 1f;
            }
            return DEFAULT_FIELD_OF_VIEW / camera.fieldOfView;
        }
    }
}
