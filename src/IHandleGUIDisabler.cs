/// <summary>
/// Callbacks for when the GUI is disabled and when it is enabled again.
/// </summary>
public interface IHandleGUIDisabler
{
    void OnGUIDisable();
    void OnGUIEnable();
}
