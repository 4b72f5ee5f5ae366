/// <summary>
/// Reads and writes a single on/off state.
/// </summary>
internal interface IToggleable
{
    bool IsOn();
    void SetOn(bool on);
}
