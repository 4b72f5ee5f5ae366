// Stand-in for NGUI's UICamera: the UI event system's selected object; changing it tells the old object's UI scripts they were deselected (OnSelect(false)) and the new one's they were selected (OnSelect(true)).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    private static GameObject _selectedObject;

    public static GameObject selectedObject
    {
        get
        {
            if (_selectedObject != null && !_selectedObject.activeInHierarchy)
            {
                _selectedObject = null;
            }
            return _selectedObject;
        }
        set
        {
            GameObject previous = selectedObject;
            if (previous == value)
            {
                return;
            }
            _selectedObject = value;
            if (previous != null)
            {
                NotifySelect(previous, false);
            }
            if (value != null && _selectedObject == value)
            {
                NotifySelect(value, true);
            }
        }
    }

    private static void NotifySelect(GameObject target, bool selected)
    {
        foreach (UIInput input in target.GetComponents<UIInput>())
        {
            input.OnSelect(selected);
        }
        foreach (UIEventListener listener in target.GetComponents<UIEventListener>())
        {
            listener.OnSelect(selected);
        }
    }
}
