using UnityEngine;

namespace Mothership
{
    internal sealed class TopBar : MonoBehaviour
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

        public void SetDisplayStyle(TopBarStyle style)
        {
            base.gameObject.SetActive(style != TopBarStyle.OffScreen);
        }
    }
}
