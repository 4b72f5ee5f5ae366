/// <summary>
/// Movement categories where NotMovement is 0 and Wheel is 1; Count ends at 11.
/// </summary>
public enum MovementCategory
{
	NotMovement,
	Wheel = 1,
	Hover,
	Wing,
 	Rudder,
 	Helium,
 	Insect_Legs,
 	Mech_Legs,
	Skis,
	Tanktracks,
	Rotors,
	Count
}
