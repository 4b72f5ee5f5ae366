// Stand-in for NGUI's UILocalize: sets the text of its object's label to the localized string of its key, when enabled and whenever the language changes.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    private void OnEnable()
    {
        Localization.onLocalize += OnLocalize;
        OnLocalize();
    }

    private void OnDisable()
    {
        Localization.onLocalize -= OnLocalize;
    }

    private void OnLocalize()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key))
        {
            label.text = Localization.Get(key);
        }
    }
}
