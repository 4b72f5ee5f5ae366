/// <summary>
/// Finds the GameObject of a placed cube on a player's machine by grid location, returning null
/// whenever the machine or the cube slot is unavailable. It also keeps a per-type cache of
/// simulation cube templates read from the cube list prefabs.
/// </summary>
internal sealed class CubePrefabResolver
{
	private ICubeList _cubeList;

	private MachineRegistry _entityLookup;

	private PlacementRules _cubeIndex;

	private ParentChildIndex _targetResolver;

	private System.Collections.Generic.Dictionary<CubeTypeID, UnityEngine.GameObject> _templateCubes = new System.Collections.Generic.Dictionary<CubeTypeID, UnityEngine.GameObject>();

	[Svelto.IoC.Inject]
	public ICubeList CubeList
	{
		private get
		{
			return this._cubeList;
		}
		set
		{
			this._cubeList = value;
		}
	}

	[Svelto.IoC.Inject]
	public MachineRegistry EntityLookup
	{
		private get
		{
			return this._entityLookup;
		}
		set
		{
			this._entityLookup = value;
		}
	}

	[Svelto.IoC.Inject]
	public PlacementRules CubeIndex
	{
		private get
		{
			return this._cubeIndex;
		}
		set
		{
			this._cubeIndex = value;
		}
	}

	[Svelto.IoC.Inject]
	public ParentChildIndex TargetResolver
	{
		private get
		{
			return this._targetResolver;
		}
		set
		{
			this._targetResolver = value;
		}
	}

	/// <summary>
	/// The first request for a type reads the prefab's CubeInstance and stores its simulationCube;
	/// later requests return the cached object without touching the cube list.
	/// </summary>
	private UnityEngine.GameObject Template(CubeTypeID cubeType)
	{
		if (this._templateCubes.ContainsKey(cubeType))
		{
			return this._templateCubes[cubeType];
		}
		UnityEngine.GameObject prefab = this.CubeList.CubeTypeDataOf(cubeType).prefab;
		CubeInstance component = prefab.GetComponent<CubeInstance>();
		UnityEngine.GameObject simulationCube = component.simulationCube;
		this._templateCubes.Add(cubeType, simulationCube);
		return simulationCube;
	}

	/// <summary>
	/// Guarded lookup: the entity must have a parent in the target resolver and that parent must
	/// have an active map; the map itself is then fetched by entityId, not by the parent id.
	/// </summary>
	public UnityEngine.GameObject TryGetPlayerCube(Byte3 location, int entityId)
	{
		if (!this.TargetResolver.HasParent(TargetType.Player, entityId))
		{
			return null;
		}
		int num = this.TargetResolver.GetParent(TargetType.Player, entityId);
		if (!this.CubeIndex.HasActiveMap(TargetType.Player, num))
		{
			return null;
		}
		BadgeEventSource map = this.EntityLookup.Get(TargetType.Player, entityId);
		PlacedObject cube = map.GetCube(location);
		// A slot whose owner is empty counts as no cube.
		if (cube.GetOwner().IsEmpty())
		{
			return null;
		}
		return cube.GetGameObject();
	}

	/// <summary>
	/// Same lookup without the parent and active-map checks, so the machine must already be
	/// registered.
	/// </summary>
	public UnityEngine.GameObject GetPlayerCube(Byte3 location, int machineIDInList)
	{
		BadgeEventSource map = this.EntityLookup.Get(TargetType.Player, machineIDInList);
		PlacedObject cube = map.GetCube(location);
		if (cube.GetOwner().IsEmpty())
		{
			return null;
		}
		return cube.GetGameObject();
	}
}
