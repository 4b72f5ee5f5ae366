namespace ChatServiceLayer
{

	/// <summary>
	/// Return codes used by SWS Chat, mapped to match Photon error codes.
	/// NOTE: Keep in sync with ChatServiceLayer.Photon.cs
	/// </summary>
	public enum ChatReturnCode:short
	{
		None = 0,
		Success = None,
		UnexpectedError = 1,
		Flood = 2,
		Muted = 3,
		NotOnline = 4,
		DoesNotExist = 5,
		NoConnection = 6,
		ModeratorsOnly = 7,
		AdminsOnly = 8,
		SanctionAlreadyExists = 9,
		AlreadyWarned = 10,
		NoSanctionExists = 11
	}

}
