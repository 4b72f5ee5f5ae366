/// <summary>
/// Weapon and module categories with explicit, sparse codes. Seeker sits at 701 next to
/// RocketLauncher, and Count is 901, one above PowerBooster, not the number of members.
/// </summary>
public enum ItemCategory
{
	NotAWeapon = 0,
	LaserCannon = 100,
    PlasmaCannon = 200,
    RailGun = 300,
    NanoBeam = 400,
    TeslaRam = 500,
    Aeroflak = 600,
    Ion = 650,
    RocketLauncher = 700,
    Seeker = 701,

    ShieldModule = 800,
    CloakModule = 801,
    TeleportModule = 802,
    
    PowerBooster = 900,
    
    Count = 901
}
