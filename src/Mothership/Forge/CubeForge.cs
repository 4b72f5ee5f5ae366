using UnityEngine;

namespace Mothership.Forge
{
    internal sealed class CubeForge : MonoBehaviour
    {
        public void Show()
        {
            base.gameObject.SetActive(true);
        }

        public void Hide()
        {
            base.gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return base.gameObject.activeSelf;
        }
    }
}
