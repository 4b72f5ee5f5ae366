namespace Mothership
{
	public enum ValidationErrorCode
	{
		SUCCESS                     = 0,
		INSUFFICIENT_CUBES          = 1,
		INSUFFICIENT_CPU            = 2,
		TOO_MANY_WEAPON_TYPES       = 3,
		INVALID_CUBE_POSITION       = 4,    //Describes all bad cube positions, collision, invalid fill, etc.
		MULTIPLE_PILOT_SEAT         = 5    //Valid when there are more then 1 pilot seat.
	}
}
