/*
 * Answers loot-rarity lookups by cube type from a dictionary keyed by CubeTypeID. On injection it
 * creates that dictionary and fires a scene-map request and a rarity request, whose answers go to
 * OnSceneMapReceived and OnRarityDataReceived. IsReady reports true once both received flags are
 * set.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// - query loot rarity by cubes typeID
/// </summary>
sealed partial class CubeRarityService : IStorage, IDependencyInjectable
{
	Dictionary<CubeTypeID, RarityEntry> _spawnMaps;
	bool _isCubeDataReceived = false;
	bool _isMapReceived = false;

	public CubeRarityService()
	{
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		// The dictionary exists only from here on, so GetRarity must not run before dependencies
		// are injected.
		_spawnMaps = new Dictionary<CubeTypeID, RarityEntry>();

		var sceneMapRequest = RequestFactory.Create<CubeRarityRequest2>();
		sceneMapRequest.SetAnswer(
          new ServiceAnswer<ReadOnlyDictionary<CubeTypeID, CubeDefinition>>(
              OnSceneMapReceived,
              error =>
              {
                  ErrorWindow.ShowServiceErrorWindow(error);
              }));
		sceneMapRequest.Execute();

		var rarityRequest = RequestFactory.Create<CubeRarityRequest>();
		rarityRequest.SetAnswer(
			new ServiceAnswer<ReadOnlyDictionary<uint, CubeRarityData>>(
			OnRarityDataReceived));
		rarityRequest.Execute();
	}

	[Inject] internal IServiceRequestFactory RequestFactory { private get; set; }

	public bool IsReady()
	{
		bool expected = true;
		return _isMapReceived && _isCubeDataReceived == expected;
	}

	public Loot.CubeRarity GetRarity(CubeTypeID cubeType)
	{
        // A cube type with no entry yields Undefined rather than throwing.
        if (_spawnMaps.ContainsKey(cubeType))
            return _spawnMaps[cubeType].Rarity;
        else
            return Loot.CubeRarity.Undefined;
	}

	internal sealed class RarityEntry
	{
		public Loot.CubeRarity Rarity;

		public RarityEntry()
		{
			Rarity = Loot.CubeRarity.Undefined;
		}
	}
}
