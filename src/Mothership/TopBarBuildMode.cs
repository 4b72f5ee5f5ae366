using UnityEngine;

namespace Mothership
{
    internal sealed class TopBarBuildMode : MonoBehaviour
    {
        public void Show()
        {
            base.gameObject.SetActive(true);
        }

        public void Hide()
        {
            base.gameObject.SetActive(false);
        }
    }
}
