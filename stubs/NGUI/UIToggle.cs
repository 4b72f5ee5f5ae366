// Stand-in for NGUI's UIToggle: a checkbox or, with a group, a radio button; a click flips it, turning it on turns the others of its group off, and each change fires onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    private static readonly List<UIToggle> _list = new List<UIToggle>();

    public int group;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool _value;

    public bool value
    {
        get { return _value; }
        set
        {
            if (value == _value)
            {
                return;
            }
            if (value && group != 0)
            {
                foreach (UIToggle other in _list.ToArray())
                {
                    if (other != this && other.group == group && other._value)
                    {
                        other.Set(false);
                    }
                }
            }
            Set(value);
        }
    }

    public static UIToggle GetActiveToggle(int group)
    {
        foreach (UIToggle toggle in _list)
        {
            if (toggle != null && toggle.group == group && toggle._value)
            {
                return toggle;
            }
        }
        return null;
    }

    private void OnEnable()
    {
        if (!_list.Contains(this))
        {
            _list.Add(this);
        }
    }

    private void OnDisable()
    {
        _list.Remove(this);
    }

    private void OnClick()
    {
        if (!isActiveAndEnabled || (group != 0 && _value))
        {
            return;
        }
        value = !_value;
    }

    private void Set(bool state)
    {
        _value = state;
        EventDelegate.Execute(onChange);
    }
}
