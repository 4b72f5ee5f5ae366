using UnityEngine;

namespace Mothership
{
    public sealed class PanelFlasher : MonoBehaviour
    {
        public UILabel label;
        public float displaySeconds = 3f;

        private string _message;
        private float _hideAt = -1f;

        public string GetMessage()
        {
            return _message;
        }

        public void Show(string message, bool instant)
        {
            _message = message;
            if (label != null)
            {
                label.text = message;
            }
            gameObject.SetActive(true);
            _hideAt = instant ? -1f : Time.time + displaySeconds;
        }

        private void Update()
        {
            if (_hideAt >= 0f && Time.time >= _hideAt)
            {
                _hideAt = -1f;
                gameObject.SetActive(false);
            }
        }
    }
}
