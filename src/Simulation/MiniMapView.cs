using UnityEngine;

namespace Simulation
{
    internal sealed class MiniMapView : MonoBehaviour, IMiniMapViewComponent, PingPrefabProvider
    {
        public Vector2 pixelOffset;
        public float halfMapSize = 100f;
        public float zoomedScale = 2f;
        public float closeTime = 0.5f;
        public Texture2D pingMouseCursor;
        public Texture2D defaultMouseCursor;
        public GameObject moveHerePing;
        public GameObject goingHerePing;
        public GameObject dangerPing;

        private bool _isPingContextActive;
        private bool _isMinimapZoomed;
        private bool _canPing = true;

        public Vector2 GetPixelOffset()
        {
            return pixelOffset;
        }

        public float GetScaledHalfMapSize()
        {
            return _isMinimapZoomed ? halfMapSize * zoomedScale : halfMapSize;
        }

        public float GetUnscaledHalfMapSize()
        {
            return halfMapSize;
        }

        public bool GetIsPingContextActive()
        {
            return _isPingContextActive;
        }

        public void SetIsPingContextActive(bool active)
        {
            _isPingContextActive = active;
        }

        public bool GetIsMinimapZoomed()
        {
            return _isMinimapZoomed;
        }

        public void SetCanPing(bool canPing)
        {
            _canPing = canPing;
        }

        public float GetCloseTime()
        {
            return closeTime;
        }

        public Texture2D GetPingMouseCursor()
        {
            return pingMouseCursor;
        }

        public Texture2D GetDefaultMouseCursor()
        {
            return defaultMouseCursor;
        }

        public void ToggleMinimap()
        {
            _isMinimapZoomed = !_isMinimapZoomed;
        }

        public GameObject GetPingPrefabOfType(PingType pingType)
        {
            switch (pingType)
            {
                case PingType.MOVE_HERE:
                    return moveHerePing;
                case PingType.GOING_HERE:
                    return goingHerePing;
                case PingType.DANGER:
                    return dangerPing;
                default:
                    return null;
            }
        }

        public GameObject GetPingParent()
        {
            return gameObject;
        }
    }
}
