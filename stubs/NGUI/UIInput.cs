// Stand-in for NGUI's UIInput: an input field holding its text (shown on its label); while selected it takes the text typed through the engine's input (each character validated, Backspace erases, Return submits), firing onChange and onSubmit.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;

    public static UIInput selection;

    public UILabel label;

    public OnValidate onValidate;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string _value = string.Empty;

    public string value
    {
        get { return _value; }
        set
        {
            string changed = value ?? string.Empty;
            if (changed == _value)
            {
                return;
            }
            _value = changed;
            if (label != null)
            {
                label.text = _value;
            }
            Notify(onChange);
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value)
            {
                if (UICamera.selectedObject != gameObject)
                {
                    UICamera.selectedObject = gameObject;
                }
                selection = this;
            }
            else if (selection == this)
            {
                if (UICamera.selectedObject == gameObject)
                {
                    UICamera.selectedObject = null;
                }
                selection = null;
            }
        }
    }

    private void Awake()
    {
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }
    }

    private void OnDisable()
    {
        if (selection == this)
        {
            selection = null;
        }
    }

    private void OnClick()
    {
        if (isActiveAndEnabled)
        {
            isSelected = true;
        }
    }

    internal void OnSelect(bool selected)
    {
        if (selected)
        {
            selection = this;
        }
        else if (selection == this)
        {
            selection = null;
        }
    }

    private void Update()
    {
        if (selection != this)
        {
            return;
        }
        string typed = Input.inputString ?? string.Empty;
        bool erase = Input.GetKeyDown(KeyCode.Backspace) && typed.IndexOf('\b') < 0;
        bool submit = (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) && typed.IndexOf('\n') < 0 && typed.IndexOf('\r') < 0;
        if (typed.Length == 0 && !erase && !submit)
        {
            return;
        }
        StringBuilder text = new StringBuilder(_value);
        if (erase && text.Length > 0)
        {
            text.Length--;
        }
        foreach (char c in typed)
        {
            if (c == '\b')
            {
                if (text.Length > 0)
                {
                    text.Length--;
                }
            }
            else if (c == '\n' || c == '\r')
            {
                submit = true;
                break;
            }
            else if (c >= ' ')
            {
                char accepted = onValidate != null ? onValidate(text.ToString(), text.Length, c) : c;
                if (accepted != '\0')
                {
                    text.Append(accepted);
                }
            }
        }
        value = text.ToString();
        if (submit)
        {
            Notify(onSubmit);
        }
    }

    private void Notify(List<EventDelegate> handlers)
    {
        UIInput previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(handlers);
        }
        finally
        {
            current = previous;
        }
    }
}
