/// <summary>
/// Effect modes; the default value 0 is HDROn, while Off is last at 2.
/// </summary>
public enum BloomAndFlaresModes
{
    HDROn,
    HDROff,
    Off
}
