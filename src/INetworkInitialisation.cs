/// <summary>
/// Contract with one parameterless Start method that begins network initialisation.
/// </summary>
public interface INetworkInitialisation
{
	//-- Methods
	void Start();
}
