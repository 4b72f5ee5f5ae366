/// <summary>
/// Event arguments that carry an array of host data entries.
/// </summary>
internal sealed class HostListEventArgs : System.EventArgs
{
	public UnityEngine.HostData[] hosts;

	public HostListEventArgs(UnityEngine.HostData[] nodeChanged)
	{
		this.hosts = nodeChanged;
	}
}
