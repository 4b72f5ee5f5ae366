// Stand-in for NGUI's UIButton: when clicked (the engine's SendMessage("OnClick")) while enabled, it sets UIButton.current and runs its onClick handlers.
using System.Collections.Generic;

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnClick()
    {
        if (current != null || !isActiveAndEnabled)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}
