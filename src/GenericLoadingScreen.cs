using UnityEngine;

public class GenericLoadingScreen : MonoBehaviour
{
    public UILabel label;

    private string _text;

    public string text
    {
        get
        {
            return _text;
        }
        set
        {
            _text = value;
            if (label != null)
            {
                label.text = value;
            }
        }
    }
}
