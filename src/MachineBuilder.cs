/*
 * Builds a cube machine from a plan by indexing its cubes on a grid, creating or reusing their
 * game objects, and linking them into a connection graph. BuildMachine runs the steps in a fixed
 * order, and each step reads fields the previous one filled. BuildCubeGridFromData fills
 * _kineticCubes, _cubeGrid and the centroid _totalSum. BuildCube picks the start cube
 * _kineticData. ConnectionGraph walks outwards from that cube, marks reached cubes inGraph and
 * records pairs in _cubes2, which BuildCollisionGraph reads. FindAvailableCubes then drops cubes
 * the walk never reached and merges the bounds of the rest.
 */
using System.Collections.Generic;
using Simulation;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Implementation of the game logic for creating cubes.
/// </summary>
sealed class MachineBuilder
{
	private ICubeFactory _factory;
	private ICubeList _cubes;
	private ConnectionGraphBuilder _kineticDataSet;
	private Svelto.ServiceLayer.IServiceRequestFactory _requestFactory;
	/// <summary>
	/// Colliders marked as wheels by SynchronizeCubeInformation; cleared at the start of each
	/// BuildCube and handed to the SphereTriggerController.
	/// </summary>
	private FasterList<Collider> _wheelColliders = new FasterList<Collider>(25);

	/// <summary>
	/// Maps each occupied grid cell to the plan cube covering it, including extra cells reached
	/// through a cube's connection offsets, so GetConnectedCube can find a multi-cell cube from any
	/// of its cells.
	/// </summary>
	private Dictionary<Byte3, CubePlacement> _cubeGrid = new Dictionary<Byte3, CubePlacement>();
	/// <summary>
	/// Keyed by the grid position's hash code, with one entry per plan cube whose type _cubes
	/// knows.
	/// </summary>
	private Dictionary<int, InventoryItem> _kineticCubes = new Dictionary<int, InventoryItem>();

	private Dictionary<CubeTypeID, GameObject>	cachedCubeGO;
	private BuildSettings _buildSettings;
	private MachineEvents _machineEvents;
	/// <summary>
	/// Mean grid position of the plan's cubes, used as the reference point for choosing the start
	/// cube.
	/// </summary>
	private Vector3 _totalSum = Vector3.zero;

	public MachineBuilder(ICubeFactory factory, Svelto.ServiceLayer.IServiceRequestFactory requestFactory, ICubeList cubes, Dictionary<CubeTypeID, GameObject> cachedCubeGameObjects, BuildSettings buildSettings, MachineEvents machineEvents)
	{
		_factory = factory;
		_requestFactory = requestFactory;
		_cubes = cubes;
		cachedCubeGO = cachedCubeGameObjects;
		_buildSettings = buildSettings;
		_machineEvents = machineEvents;
	}

	// Builds the machine from its plan and returns its connection graph
	public MachineGraph BuildMachine(MachinePlan plan, BadgeEventSource grid, MachineInfo machineInfo, FasterList<InventoryItem> graphCubes, TargetType target)
	{
		// Order matters: BuildCube reads _kineticCubes, ConnectionGraph needs the start cube, and
		// BuildCollisionGraph reads the pairs ConnectionGraph records.
		BuildCubeGridFromData(plan);

		BuildCube(plan, grid, target);

		var connectionGraph = ConnectionGraph(grid, graphCubes);

		BuildCollisionGraph(connectionGraph);

		Bounds bounds = FindAvailableCubes(grid, connectionGraph, target);

		machineInfo.MachineSize = bounds.size;
		machineInfo.MachineCenter = bounds.center;

		return connectionGraph;
	}

	public InventoryItem FindNode(int hashCode)
	{
		// The key is the hash code of a grid position, as stored by BuildCubeGridFromData; unknown
		// keys give null.
		if (_kineticCubes.ContainsKey(hashCode))
		{
			return _kineticCubes[hashCode];
		}
		else
		{
			return null;
		}
	}

	private Bounds FindAvailableCubes(BadgeEventSource grid, MachineGraph graph, TargetType target)
	{
		// Seeds the total with the first collider of the start cube, so that cube must have at
		// least one collider.
		Bounds totalBounds = _kineticData.cubeBounds[0].bounds;

		var enumerator = _kineticCubes.GetEnumerator();
		while (enumerator.MoveNext())
		{
			var data = enumerator.Current.Value;
			var cube = grid.GetCube(data.cubeGridPosition);

			if (!data.inGraph)
			{
				// Shared cached objects (isGoReused) are left alive because other cubes of the
				// same type use them; only the grid entries are removed.
				if (!data.GetPersistentCubeData().isGoReused)
				{
					GameObject.DestroyImmediate(cube.GetGameObject());
				}

				grid.RemoveCube(data.cubeGridPosition);
				grid.RemovePlayer(data);
				continue;
			}

			FindCubeBounds(cube, grid, ref totalBounds, target);
		}


		return totalBounds;

	}

	private void BuildCollisionGraph(MachineGraph graph)
	{
		_kineticDataSet = new ConnectionGraphBuilder(_buildSettings);

		// With no recorded pairs, the start cube is paired with itself so its colliders still
		// reach the builder.
		if (_cubes2.Count == 0)
		{
			int hashCode = _kineticData.GetHashCode();
			var colliders = _kineticData.cubeBounds;
			_kineticDataSet.AddConnection(hashCode, colliders, hashCode, colliders);
		}

		for (int hashCodeIndex = _cubes2.Count - 1; hashCodeIndex >= 0; hashCodeIndex--)
		{
			ulong cube = _cubes2[hashCodeIndex];
			// Unpacks a pair packed in ConnectionGraph: the low 32 bits hold the current node's
			// hash and the high 32 bits the neighbour's; e.g. hashes 5 and 7 give (7 << 32) | 5,
			// which splits back into 5 and 7.
			int firstHashCode = (int)(cube & 0xffffffff);
			int secondHashCode = (int)(cube >> 32);

			var firstColliders = _kineticCubes[firstHashCode].cubeBounds;
			var secondColliders = _kineticCubes[secondHashCode].cubeBounds;

			_kineticDataSet.AddConnection(firstHashCode, firstColliders, secondHashCode, secondColliders);
		}

		graph.collisionGraph = _kineticDataSet.Build();
		graph.triggerController = new SphereTriggerController(_requestFactory, _machineEvents, _wheelColliders);
	}

	private void BuildCubeGridFromData(MachinePlan plan)
	{
		_kineticCubes.Clear();

		_cubeGrid.Clear();

		_totalSum = Vector3.zero;

		for (int cubeIndex = 0; cubeIndex < plan.GetCubes().Count; ++cubeIndex)
		{
			var cube = plan.GetCubes()[cubeIndex];

			// Cubes of unknown type still add to the sum, and the sum is divided by the plan's
			// cube count, so they count toward the centroid.
			_totalSum += cube.cubeGridPosition.ToVector3();

			uint cubeDescriptorID = cube.descriptorId;

			if (_cubes.CubeTypeDataOf((CubeTypeID)cubeDescriptorID) == null)
				continue;

			_cubeGrid[cube.cubeGridPosition] = cube;

			var connectionNode = new CubeGroup();
			var kineticData = new InventoryItem(connectionNode, _cubes.CubeTypeDataOf((CubeTypeID)cubeDescriptorID).cubeData, cube.cubeGridPosition, (int)cube.rotation);

			kineticData.shield = _cubes.GetCubeShields(cubeDescriptorID);
			// Both the current and maximum shield start at the type's shield value.
			kineticData.maxShield = _cubes.GetCubeShields(cubeDescriptorID);

			kineticData.primary = cube.primary;

			connectionNode.SetKineticData(kineticData);
			connectionNode.groupData = cube.groupData;

			// Dictionary.Add throws if two plan cubes share a grid position.
			_kineticCubes.Add(kineticData.cubeGridPosition.GetHashCode(), kineticData);

			var cubeConnections = connectionNode.GetCubeConnections();

			for (int i = 0; i < cubeConnections.Count; ++i)
			{
				var connection = cubeConnections[i];

				if (connection != null)
				{
					// Each connection offset, rotated by the cube's rotation, marks an extra cell
					// this cube owns; e.g. offset (0,1,0) with no rotation on a cube at (3,0,3)
					// maps cell (3,1,3) to it. A later cube overwrites a cell already mapped.
					Vector3 direction = CubePlacement.MatrixForRotation(cube.rotation) * connection.offset;

					var otherCube = cube.cubeGridPosition + new Byte3(direction);
					_cubeGrid[otherCube] = cube;
				}
			}
		}

		_totalSum = _totalSum / (float)plan.GetCubeCount();
	}

	private void BuildCube(MachinePlan plan, BadgeEventSource grid, TargetType target)
	{
		// For targets other than Air the reference point drops to y = 0, so low cubes near the
		// horizontal centre are favoured as the start cube.
		if (target != TargetType.Air) _totalSum.y = 0;

		float maxDist = float.MaxValue;

		var cubes = plan.GetCubes();

		_wheelColliders.Clear();

		for (int cubeIndex = 0; cubeIndex < cubes.Count; ++cubeIndex)
		{
			var cube = cubes[cubeIndex];

			GameObject go = null;

			var index = cube.cubeGridPosition.GetHashCode();
			var descriptorID = cube.descriptorId;

			if (_cubes.CubeTypeDataOf((CubeTypeID)descriptorID) == null)
				continue;

			var kineticData = _kineticCubes[index];

			GameObject cachedGameObject = null;
			bool isCachingCube = _cubes.CubeTypeDataOf((CubeTypeID)descriptorID).cubeData.isGoReused;

			// Types with isGoReused share one GameObject per type in cachedCubeGO: the first cube
			// of that type builds it and stores it with identity rotation, and later cubes reuse
			// it. Only unshared objects get a CubeGridLocation, since a shared one has no single
			// position.
			if (!isCachingCube ||
				!cachedCubeGO.TryGetValue((CubeTypeID) descriptorID, out cachedGameObject))
			{
				go = _factory.BuildCube((CubeTypeID)descriptorID, AimMath.GridToWorldCenter(cube.cubeGridPosition, target), CubePlacement.MatrixForRotation(cube.rotation), target);

				if (isCachingCube)
				{
					cachedCubeGO.Add((CubeTypeID) descriptorID, go);
					go.transform.localRotation = Quaternion.identity;
				}
				else
				{
					AddCubeLocationInformation(kineticData, go);
				}
			}
			else
			{
				go = cachedGameObject;
			}

			kineticData.SetCubeInstance(go.GetComponent<CubeInstance>());

			SynchronizeCubeInformation(kineticData, go, target);

			if (kineticData.GetPersistentCubeData().itemDescriptor != null)
			{
				PopulateModule(go, kineticData);
			}
			grid.PlaceCube(cube.cubeGridPosition, kineticData, go);
			grid.AddPlayer(kineticData);

			// Keeps the cube with the smallest squared distance to _totalSum as _kineticData;
			// because the test is strict, a tie keeps the earlier cube.
			float dist = (kineticData.cubeGridPosition.ToVector3() - _totalSum).sqrMagnitude;

			if (dist < maxDist)
			{
				_kineticData = kineticData;
				maxDist = dist;
			}
		}
	}

	/// <summary>
	/// Connection pairs from ConnectionGraph, each packing two position hash codes into one ulong.
	/// </summary>
	Svelto.DataStructures.FasterList<ulong> _cubes2 = new Svelto.DataStructures.FasterList<ulong>();

	Dictionary<int, CubeGroup> _connectedCubes = new Dictionary<int, CubeGroup>();
	/// <summary>
	/// Used first-in first-out, so the walk in ConnectionGraph is breadth-first.
	/// </summary>
	Queue<CubeGroup> _connectionStack = new Queue<CubeGroup>();
	/// <summary>
	/// Start cube chosen by BuildCube; it becomes the root of the connection graph and seeds the
	/// bounds.
	/// </summary>
	InventoryItem _kineticData;
	
	private void PopulateModule(GameObject go, InventoryItem kineData)
	{
		var instance = kineData.GetPersistentCubeData();

		// Chooses the component by the descriptor's runtime type: shield and cloak modules use
		// BaseModuleMonoBehaviour, other modules use ModuleMonoBehaviour, and descriptors of any
		// other type are ignored.
		if(instance.itemDescriptor as BoosterDescriptor != null)
		{
			var powerBooster = go.GetComponent<PowerModuleEntity>();
			powerBooster.SetBoosterDescriptor(instance.itemDescriptor);
		}
		else if (instance.itemDescriptor as ModuleDescriptor != null)
		{
			if (instance.itemDescriptor.itemCategory == ItemCategory.ShieldModule || instance.itemDescriptor.itemCategory == ItemCategory.CloakModule)
			{
				var shieldmonobehaviour = go.GetComponent<BaseModuleMonoBehaviour>();
				shieldmonobehaviour.SetModuleDescriptor(instance.itemDescriptor);
			}
			else
			{
				var module = go.GetComponent<ModuleMonoBehaviour>();
				module.SetModuleDescriptor(instance.itemDescriptor);
			}
		}
		else if(instance.itemDescriptor as WeaponDescriptor != null)
		{
			var module = go.GetComponent<BaseWeaponMonoBehaviour>();
			module.SetWeaponDescriptor(instance.itemDescriptor);
		}
	}

	private void SynchronizeCubeInformation(InventoryItem kineData, GameObject go, TargetType target)
	{
		// Inactive children are included, so disabled colliders are recorded too.
		var colliders = go.GetComponentsInChildren<Collider>(true);
		kineData.cubeBounds = new ViewState[colliders.Length];

		Vector3 centerMass = Vector3.zero;
		float massWeight = 0f;
		
		var cube = kineData.GetPersistentCubeData().isGoReused;
		// A shared object is moved and rotated to this cube's placement so collider bounds come
		// out at this cube's position; its rotation goes back to identity at the end.
		if (cube)
		{
			go.transform.position = AimMath.GridToWorldCenter(kineData.cubeGridPosition, target);
			go.transform.localRotation = CubePlacement.MatrixForRotation(kineData.rotation);
		}

		for (int i = 0; i < colliders.Length; ++i)
		{
			ViewState kinematicsData = new ViewState();

			var collider = colliders[i];
			kinematicsData.isVisible = collider.CompareTag(TagManager.VisibleCubeTag);
			kinematicsData.isLocked = collider is WheelCollider || collider.CompareTag(TagManager.WheelTag);
			kinematicsData.isDirty = collider.CompareTag(TagManager.MergeCollidersTag);

			kinematicsData.isActive = collider.isTrigger;
			kinematicsData.bounds = collider.bounds;
			kinematicsData.source = ColliderFactory(collider);
			kineData.cubeBounds[i] = kinematicsData;

			if (kinematicsData.isLocked)
			{
				_wheelColliders.Add(collider);
			}

			// Plain solid colliders on unshared objects are removed once their data is recorded:
			// the whole child object goes if it and its children hold only two components,
			// otherwise just the collider. Colliders on shared objects stay and move to layer
			// LayerIndex18.
			if (kinematicsData.isActive == false && false == kinematicsData.isLocked && kinematicsData.isDirty == false && cube == false)
			{
				if (collider.gameObject.GetComponentsInChildren<Component>(true).Length == 2)
				{
					GameObject.Destroy(collider.gameObject);
				}
				else
				{
					GameObject.Destroy(collider);
				}
			}
			else if(cube)
			{
				collider.gameObject.layer = LayerMasks.LayerIndex18;
			}

			if (kineData.isPrimaryConstructionBlock == false)
			{
				// Centre of mass is weighted by extent size; e.g. centres (0,0,0) with weight 1
				// and (2,0,0) with weight 3 give (1.5,0,0). With no weight it stays at zero.
				float weight = kinematicsData.source.Extents().magnitude;
				centerMass += kinematicsData.source.Center() * weight;
				massWeight += weight;
			}
		}

		if(kineData.isPrimaryConstructionBlock == false)
		{
			if (massWeight > 0f)
			{
				centerMass /= massWeight;
			}
			kineData.centerMass = centerMass;
		}

		if (cube)
		{
			go.transform.localRotation = Quaternion.identity;
		}
	}

	private void AddCubeLocationInformation(InventoryItem kineData, GameObject reusableCube)
	{
		var loc = reusableCube.AddComponent<CubeGridLocation>();
		loc.gridLocation = kineData.cubeGridPosition;
	}

	//Walks the cube connections outwards from the centre cube and builds the connection graph. Every cube reached
	//is added to graphCubes.
	private MachineGraph ConnectionGraph(BadgeEventSource grid, FasterList<InventoryItem> graphCubes)
	{
		_cubes2.Clear();

		_connectedCubes.Clear();
		_connectionStack.Clear();

		MachineGraph machineGraph = new MachineGraph();

		int startHashCode = _kineticData.cubeGridPosition.GetHashCode();

		_kineticData.inGraph = true;
		// The root's health comes from its own type, since the loop below only sets health on
		// neighbours.
		int startHealth = _cubes.GetCubeHealth(_kineticData.GetPersistentCubeData().cubeType.ID);
		_kineticData.health = startHealth;
		_kineticData.maxHealth = startHealth;

		machineGraph.rootConnectionNode = StartConnectionNode(startHashCode);
		_connectedCubes.Add(startHashCode, machineGraph.rootConnectionNode);
		_connectionStack.Enqueue(machineGraph.rootConnectionNode);
		graphCubes.Add(machineGraph.rootConnectionNode.GetKineticData());
		
		while (_connectionStack.Count > 0)
		{
			CubeGroup currentConnectionNode = _connectionStack.Dequeue();

			if (currentConnectionNode == null || currentConnectionNode.GetKineticData() == null)
			{
				RemoteLogger.LogErrorCached("CurConnectionNode should also not be Null!", string.Empty, string.Empty, null);
			}

			int currentConnectionNodeHashCode = currentConnectionNode.GetKineticData().cubeGridPosition.GetHashCode();

			var cubeConnections = currentConnectionNode.GetCubeConnections();

			for (int cubeConnectionIndex = 0; cubeConnectionIndex < cubeConnections.Count; ++cubeConnectionIndex)
			{
				var cubeConnection = cubeConnections[cubeConnectionIndex];

				CubePlacement cube;

				bool hasConnection = GetConnectedCube(currentConnectionNode, cubeConnection, out cube);

				// A neighbour joins only if its type is valid and its health is above zero.
				if (hasConnection && _cubes.IsCubeValid((CubeTypeID) cube.descriptorId))
				{
					int cubeHashCode = cube.cubeGridPosition.GetHashCode();
					int health = _cubes.GetCubeHealth(cube.descriptorId);

					if (health > 0)
					{
						CubeGroup connectionNode = null;

						// On the first visit a cube gets a node, a parent and a queue place; a
						// later visit only adds another edge and pair.
						if (_connectedCubes.ContainsKey(cubeHashCode) == false)
						{
							connectionNode = StartConnectionNode(cubeHashCode);
							_connectionStack.Enqueue(connectionNode);
							connectionNode.SetParent(currentConnectionNode);

							_connectedCubes.Add(cubeHashCode, connectionNode);

							connectionNode.GetKineticData().inGraph = true;
							graphCubes.Add(connectionNode.GetKineticData());
						}
						else
						{
							connectionNode = _connectedCubes[cubeHashCode];
						}

						connectionNode.GetKineticData().health = health;
						connectionNode.GetKineticData().maxHealth = health;

						MachineGraph.AddChild(currentConnectionNode, connectionNode, cubeConnection);

						// Pairs are recorded for every accepted connection, so the same two cubes
						// can appear more than once.
						_cubes2.Add((ulong) currentConnectionNodeHashCode | (ulong)cubeHashCode << 32);
					}
				}
			}
		}

		

		return machineGraph;
	}

	private void FindCubeBounds(PlacedObject cube, BadgeEventSource grid, ref Bounds bounds, TargetType target)
	{
		int x, y, z;
		Byte3 otherCube;

		InventoryItem kineData = cube.GetOwner();
		ViewState[] cubes = kineData.cubeBounds;

		foreach (var v in cubes)
		{
			// Every collider grows the total bounds; merge-tagged ones skip the cell claim below.
			bounds.Encapsulate(v.bounds);

			if (v.isDirty)
			{
				continue;
			}

			Int3 minIndex, maxIndex;

			AimMath.GetGridBounds(v.bounds, target, out minIndex, out maxIndex);

			for (x = minIndex.x; x <= maxIndex.x; ++x)
			{
				for (y = minIndex.y; y <= maxIndex.y; ++y)
				{
					for (z = minIndex.z; z <= maxIndex.z; ++z)
					{
						otherCube = new Byte3((byte)x, (byte)y, (byte)z);

						// Each empty grid cell inside the collider's bounds, other than the cube's
						// own cell, is given to this cube and listed in childOnlyConnections;
						// occupied cells stay unchanged.
						if (grid.Contains(new Int3(x, y, z)) && otherCube != cube.GetOwner().cubeGridPosition)
						{
							var loc = grid.GetCube(otherCube);
							if (loc == null)
							{
								grid.SetCubeOwner(otherCube, cube.GetOwner(), cube.GetGameObject());
								cube.GetOwner().childOnlyConnections.Add(otherCube);
							}
						}
					}
				}
			}
		}
	}

	private CubeGroup StartConnectionNode(int startHashCode)
	{
		return _kineticCubes[startHashCode].GetConnectionNode();
	}

	private bool GetConnectedCube(CubeGroup currentConnectionNode, ConnectionPoint cubeConnection, out CubePlacement outCube)
	{
		outCube = null;

		var kineData = currentConnectionNode.GetKineticData();

		// The connection point must be allowed in the cube's unrotated frame before it is rotated
		// into grid space.
		if (kineData.IsRotationAllowed(Quaternion.identity, cubeConnection.direction, cubeConnection.offset))
		{
			//Get Global rotation matrix
			var inverseKinematicDataRotation = CubePlacement.MatrixForRotation(kineData.rotation);

			Vector3 globalRotatedDirection = inverseKinematicDataRotation * cubeConnection.direction;
			Vector3 globalOffsetDirection = inverseKinematicDataRotation * cubeConnection.offset;
			
			//Get new cube position by adding the direction multiplied by the amount it needs to be offseted with the current position to 
			//the new cube position
			Vector3 newCubePos = kineData.cubeGridPosition.ToVector3() + globalRotatedDirection + globalOffsetDirection;

			CubePlacement cube;
			if (_cubeGrid.TryGetValue(new Byte3(newCubePos), out cube))
			{
				var otherKinematicRotation = CubePlacement.MatrixForRotation(cube.rotation);
				// Moves the hit point into the neighbour's own frame; the neighbour must accept a
				// link from the opposite direction at that offset.
				Vector3 rotatedCubeOffset = Quaternion.Inverse(otherKinematicRotation) * (newCubePos - cube.cubeGridPosition.ToVector3());
				var cubePieceData = _cubes.CubeTypeDataOf((CubeTypeID) cube.descriptorId).cubeData;

				if (ConnectionValidator.CanCubesConnect(cubePieceData, otherKinematicRotation, -globalRotatedDirection, rotatedCubeOffset))
				{
					outCube = cube;
					return true;
				}
			}
		}

		return false;
	}

	private ColliderShape ColliderFactory(Collider collider)
	{
		if (collider is SphereCollider)
		{
			return new SphereShape(collider);
		}
		else if (collider is CapsuleCollider)
		{
			// Capsules map to ColliderBounds, and any collider not matched here falls back to
			// MeshShape.
			return new ColliderBounds(collider);
		}
		else if (collider is BoxCollider)
		{
			return new BoxShape(collider);
		}
		else if (collider is WheelCollider)
		{
			return new WheelBoundsData(collider);
		}

		return new MeshShape(collider);
	}
}
