namespace Mothership
{
    public sealed class BundleAwardController : GuiScreenBase
    {
        private BundleAwardDialog _dialog;
        private bool _isActive;

        public BundleAwardDialog Dialog
        {
            get
            {
                return _dialog;
            }
        }

        public void SetDialog(BundleAwardDialog dialog)
        {
            _dialog = dialog;
            _dialog.Hide();
        }

        public void Bundles(string bundles)
        {
            if (_dialog != null && _dialog.Bundles != null)
            {
                _dialog.Bundles.text = bundles;
            }
        }

        GuiScreens GuiScreenBase.GetScreenType()
        {
            return GuiScreens.BundleAwardDialog;
        }

        TopBarStyle GuiScreenBase.GetTopBarStyle()
        {
            return TopBarStyle.OffScreen;
        }

        ShortCutMode GuiScreenBase.GetShortCutMode()
        {
            return ShortCutMode.NoKeyboardInputAllowed;
        }

        bool GuiScreenBase.HasBackground()
        {
            return true;
        }

        bool GuiScreenBase.RequiresCursorUnlock()
        {
            return true;
        }

        ScreenOpenResult GuiScreenBase.GetOpenResult()
        {
            if (_dialog == null)
            {
                return ScreenOpenResult.Failure;
            }
            _dialog.Show();
            _isActive = true;
            return ScreenOpenResult.Success;
        }

        public bool Hide()
        {
            if (_dialog != null)
            {
                _dialog.Hide();
            }
            _isActive = false;
            return true;
        }

        void GuiScreenBase.EnableBackground(bool enable)
        {
        }

        public bool IsActive()
        {
            return _isActive;
        }
    }
}
