using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation
{
    public interface IMiniMapViewComponent : IComponent
    {
        Vector2 GetPixelOffset();
        float GetScaledHalfMapSize();
        float GetUnscaledHalfMapSize();
        bool GetIsPingContextActive();
        void SetIsPingContextActive(bool active);
        bool GetIsMinimapZoomed();
        void SetCanPing(bool canPing);
        float GetCloseTime();
        Texture2D GetPingMouseCursor();
        Texture2D GetDefaultMouseCursor();
        void ToggleMinimap();
    }
}
