using System.Collections.Generic;

/// <summary>
/// Interface containing debug information about object pools
/// This allows us to remove all use of the ObjectPoolDebug from compiled code in the game (as this manages PoolableMonobehaviours)
/// and to add it only when in debug. This reduces the dependencies of the rest of the codebase and reduces build sizes.
/// </summary>
public interface IObjectPoolDebug
{
	int GetNumberOfObjectsCreatedSinceLastTime ();

	int GetNumberOfObjectsReusedSinceLastTime ();

	int GetNumberOfObjectsRecycledSinceLastTime ();

	List<ObjectPoolDebugStructure<int>> DebugPoolInfo ();

	List<ObjectPoolDebugStructure<string>> DebugNamedPoolInfo ();
}
