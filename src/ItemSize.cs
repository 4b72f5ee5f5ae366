/// <summary>
/// Item size codes in steps of 100, with zero meaning not a weapon.
/// </summary>
public enum ItemSize
{
	NotAWeapon = 0,
	Tiny = 100,
    Small = 200,
    Medium = 300,
    Large = 400,
    Huge = 500,
    Mega = 600,
}
