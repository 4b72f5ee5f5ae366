// Stand-in for the engine's Camera: a view into the scene with its projection settings, the main and all cameras, and the conversions between screen, viewport and world.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const string MainCameraTag = "MainCamera";

        private static readonly List<Camera> _cameras = new List<Camera>();

        public static Camera main
        {
            get
            {
                foreach (Camera camera in _cameras)
                {
                    if (camera.isActiveAndEnabled && camera.gameObject.tag == MainCameraTag)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> active = new List<Camera>();
                foreach (Camera camera in _cameras)
                {
                    if (camera.isActiveAndEnabled)
                    {
                        active.Add(camera);
                    }
                }
                return active.ToArray();
            }
        }

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float depth { get; set; }

        public float aspect
        {
            get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
        }

        internal override void OnRegister()
        {
            _cameras.Add(this);
        }

        internal override void OnUnregister()
        {
            _cameras.Remove(this);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = 2f * position.x / Screen.width - 1f;
            float y = 2f * position.y / Screen.height - 1f;
            Transform view = transform;
            Quaternion rotation = view.rotation;
            if (orthographic)
            {
                Vector3 offset = new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane);
                return new Ray(view.position + rotation * offset, rotation * Vector3.forward);
            }
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 direction = new Vector3(x * halfHeight * aspect, y * halfHeight, 1f);
            return new Ray(view.position + rotation * (direction * nearClipPlane), (rotation * direction).normalized);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform view = transform;
            Vector3 local = Quaternion.Inverse(view.rotation) * (position - view.position);
            float halfWidth;
            float halfHeight;
            if (orthographic)
            {
                halfHeight = orthographicSize;
                halfWidth = orthographicSize * aspect;
            }
            else
            {
                float tangent = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                float distance = local.z == 0f ? 1e-6f : local.z;
                halfHeight = tangent * distance;
                halfWidth = halfHeight * aspect;
            }
            return new Vector3((local.x / halfWidth + 1f) * 0.5f, (local.y / halfHeight + 1f) * 0.5f, local.z);
        }

        internal static void ClearAll()
        {
            _cameras.Clear();
        }
    }
}
