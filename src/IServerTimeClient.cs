/// <summary>
/// Contract exposing a readable and writable float Time value.
/// </summary>
public interface IServerTimeClient
{
	//-- Properties
	float Time { get; set; }
}
