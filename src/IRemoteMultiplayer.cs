/// <summary>
/// Contract with a single write-only flag that marks a remote player.
/// </summary>
public interface IRemoteMultiplayer
{
	//-- Properties
	bool isRemotePlayer { set; }
}
