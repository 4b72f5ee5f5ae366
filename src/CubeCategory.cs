/// <summary>
/// Cube categories; None at 0 is the default value, and Cosmetic is last at 5.
/// </summary>
public enum CubeCategory
{
    None,
    Chassis,
    Driving,
    Special,
    Hardware,
    Cosmetic
}
