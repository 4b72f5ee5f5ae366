/*
 * Shows a web page as a centred in-game overlay each GUI pass while the assigned UWKWebView is
 * visible, and forwards mouse and keyboard input to it. The view is resized every pass from the
 * current screen size before it is drawn, so it follows resolution changes. While HasFocus is
 * false the page is still drawn but gets no input. Disabling the component destroys the view and
 * any UWKCore object, and clears the field so later passes return early.
 */
using System;
using UnityEngine;

namespace Mothership
{
    internal class XsollaUWebKitGUI : MonoBehaviour
    {
        private const int MINIMUM_DESIRED_WIDTH = 700;

        private const int MINIMUM_DESIRED_HEIGHT = 700;

        private const double EIGHTY_PERCENT = 0.80000000000000004d;

        private UWKWebView _webView;

        public bool HasFocus = true;

        public UWKWebView webView
        {
            get
            {
                return this._webView;
            }
            set
            {
                this._webView = value;
            }
        }

        public void OnGUI()
        {
            // Unity's overloaded null check also treats a destroyed view as null here.
            if (!(this._webView != null) || !this._webView.Visible())
            {
                return;
            }
            int num = XsollaUWebKitGUI.Width();
            int num2 = XsollaUWebKitGUI.Height();
            this._webView.SetCurrentSize(num, num2);
            // Example on an 800x600 screen: the view is 700x600, so it is drawn at (50, 0).
            int num3 = (Screen.width - num) / 2;
            int num4 = (Screen.height - num2) / 2;
            Rect rect = new Rect((float)num3, (float)num4, (float)num, (float)num2);
            this._webView.DrawTexture(rect, true);
            if (this.HasFocus)
            {
                // Input.mousePosition counts y from the bottom of the screen and GUI rects count
                // from the top, so y is flipped and then offset to page-local coordinates.
                Vector3 vector = Input.mousePosition;
                vector.y = (float)Screen.height - vector.y;
                vector.x -= (float)num3;
                vector.y -= (float)num4;
                this._webView.ProcessMouse(vector);
                if (Event.current.isKey)
                {
                    this._webView.ProcessKeyboard(Event.current);
                }
            }
        }

        private static int Height()
        {
            // Height is 80% of the screen height, at least 700, then capped to the screen height.
            // Example: 1080 gives 864; 720 gives 576, raised to 700; 600 gives 480, raised to 700,
            // then capped to 600.
            int num = (int)(Screen.height * 0.80000000000000004d);
            if (num < 700)
            {
                num = 700;
            }
            if (num > Screen.height)
            {
                num = Screen.height;
            }
            return num;
        }

        private static int Width()
        {
            // Width starts from the height, so the page is square unless a clamp applies. Example:
            // on 800x600 the height is 600, which is raised to 700 and stays 700 because 800 is
            // wider.
            int i = XsollaUWebKitGUI.Height();
            if (i < 700)
            {
                i = 700;
            }
            if (i > Screen.width)
            {
                i = Screen.width;
            }
            return i;
        }

        public void OnDisable()
        {
            UnityEngine.Object.Destroy(this._webView);
            UWKCore uWKCore = UnityEngine.Object.FindObjectOfType<UWKCore>();
            if (uWKCore != null)
            {
                UnityEngine.Object.Destroy(uWKCore.gameObject);
            }
            this._webView = null;
        }
    }
}
