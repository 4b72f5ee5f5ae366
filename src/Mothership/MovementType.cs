/*
 * Movement kinds starting at Wheel = 0; their numbers differ from MovementCategory's.
 */
namespace Mothership
{

	public enum MovementType
	{
		Wheel = 0,
		Hover,
		Skis,
		Tanktracks,
		Mech_Legs,
		Insect_Legs,
		Wing,
		Rotors,
		Helium,
	}

}
