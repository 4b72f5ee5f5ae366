using System;
using Authentication;
using UnityEngine;

namespace Login
{
    public class EmailCapture : MonoBehaviour
    {
        private Action _onCaptured;

        public void PromptForEmailCaptureIfRequired(User user, Action onCaptured)
        {
            if (!string.IsNullOrEmpty(user.Email))
            {
                onCaptured();
                return;
            }
            _onCaptured = onCaptured;
            gameObject.SetActive(true);
        }

        public void OnClickContinue()
        {
            gameObject.SetActive(false);
            Action onCaptured = _onCaptured;
            _onCaptured = null;
            if (onCaptured != null)
            {
                onCaptured();
            }
        }
    }
}
