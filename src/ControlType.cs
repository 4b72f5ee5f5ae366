/// <summary>
/// Control schemes; NotSet is last at 2, so the default value 0 means CameraControl.
/// </summary>
public enum ControlType
{
    CameraControl,
    KeyboardControl,
    NotSet
}
