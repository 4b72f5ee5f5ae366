/// <summary>
/// Data record holding a menu's label, visibility, lock flag, item array and two indices, each read
/// and written through a plain get/set pair with no checks or copying. The item array is stored and
/// returned by reference. Both selectedIndex and focusIndex start at -1 until set, so callers
/// should treat -1 as nothing chosen or focused. Kind always reports the default ChannelKind value.
/// </summary>
internal sealed class MenuState : DataRecord {
    private string label;
    private bool isVisible;
    private bool isLocked;
    private LoadoutItem2[] items;
    private int selectedIndex = -1;
    private int focusIndex = -1;

    public MenuState() {
    }

    public string GetLabel() {
        return label;
    }

    public void SetLabel(string value) {
        label = value;
    }

    public bool GetIsVisible() {
        return isVisible;
    }

    public void SetIsVisible(bool value) {
        isVisible = value;
    }

    public bool GetIsLocked() {
        return isLocked;
    }

    public void SetIsLocked(bool value) {
        isLocked = value;
    }

    public LoadoutItem2[] GetItems() {
        return items;
    }

    public void SetItems(LoadoutItem2[] value) {
        items = value;
    }

    public int GetSelectedIndex() {
        return selectedIndex;
    }

    public void SetSelectedIndex(int value) {
        selectedIndex = value;
    }

    public int GetFocusIndex() {
        return focusIndex;
    }

    public void SetFocusIndex(int value) {
        focusIndex = value;
    }

    public override ChannelKind Kind() {
        return default(ChannelKind);
    }
}
