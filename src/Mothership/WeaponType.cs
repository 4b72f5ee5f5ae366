/*
 * Weapon types numbered from 0, with Ion last, unlike ItemCategory's order.
 */
namespace Mothership
{
	public enum WeaponType
	{
		LaserCannon = 0,
		PlasmaCannon,
		RailGun,
		NanoBeam,
		TeslaRam,
		Aeroflak,
		RocketLauncher,
		Seeker,
		Ion
	}
}
