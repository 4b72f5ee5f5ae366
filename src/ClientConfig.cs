/// <summary>
/// Plain settings holder for a client connection: extra headers, an endpoint resolved at
/// construction, reconnect and keep-alive both on by default, plus robot flags.
/// </summary>
internal sealed class ClientConfig
{
	public System.Collections.Generic.Dictionary<string, string> Headers = new System.Collections.Generic.Dictionary<string, string>();

	public string Endpoint = StringResolver.ResolveString(1518577951);

	public bool AutoReconnect = true;

	public bool KeepAlive = true;

	public string inn;

	public bool IsRobotLocked;

	public bool IsRobotHidden;
}
