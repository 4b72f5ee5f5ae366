/// <summary>
/// Crosshair styles; Normal at 0 is the default value, and IonDistorter is last at 8.
/// </summary>
public enum CrosshairType
{
    Normal,
    Plasma,
    Rail,
    NanoBeam,
    Aeroflak,
    Tesla,
    RocketLauncher,
    Seeker,
    IonDistorter
}
