using System.Collections.Generic;

internal struct ButtonActionMap
{
    public Dictionary<int, ButtonReassignData> map;

    public ButtonActionMap(Dictionary<int, ButtonReassignData> map)
    {
        this.map = map;
    }
}
