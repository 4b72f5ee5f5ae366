/*
 * Hands out spawn points per world. Each world's point array is registered once, and each
 * GetSpawnPoint call picks the lowest free index that is outside every reservation and inside the
 * fusion shield, reserves it and returns that point.
 */
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class LocalSpawnPointPool : SpawnPointPoolBase
{
	[Inject]
	public MachineRegistry SpawnPointSource
	{
		private get;

		set;
	}

	readonly Dictionary<int, SpawningPoint[]> _spawningPoints = new Dictionary<int, SpawningPoint[]>();

	readonly Dictionary<int, HashSet<uint>> _reservedPoints = new Dictionary<int, HashSet<uint>>();

	public void SetSpawnPoints(int _world, SpawningPoint[] _points)
	{
		// Both dictionaries use Add, so registering the same world twice throws.
		_spawningPoints.Add(_world, _points);
		_reservedPoints.Add(_world, new HashSet<uint>());
	}

	private SpawningPoint GetSpawningPointN(uint _point, int _world)
	{
		// An unknown world or an index past the array end yields null.
		if (_spawningPoints.ContainsKey(_world) && _spawningPoints[_world].Length > _point)
		{
			return _spawningPoints[_world][_point];
		}
		return null;
	}

	public SpawningPoint GetSpawnPoint(int _world)
	{
		uint num = GetFirstAvailableSpawningPointN(_world);
		ReserveSpawningPointN(num, _world);
		return GetSpawningPointN(num, _world);
	}

	private uint GetFirstAvailableSpawningPointN(int _world)
	{
		SpawningPoint[] array = _spawningPoints[_world];
		if (_spawningPoints.ContainsKey(_world))
		{
			for (uint num = 0u; num < array.Length; num += 1u)
			{
				if (!IsSpawningPointReservedN(num, _world) && !array[num].isOutsideFusionShield)
				{
					return num;
				}
			}
		}
		// Index 0 is the fallback when no point qualifies. With three points all reserved, a
		// fourth call gets index 0 again.
		return 0u;
	}

	private void ReserveSpawningPointN(uint _point, int _world)
	{
		_reservedPoints[_world].Add(_point);
	}

	private void UnreserveSpawningPointN(uint _point, int _world)
	{
		_reservedPoints[_world].Remove(_point);
	}

	private void UnreserveAllSpawningPoints()
	{
		_reservedPoints.Clear();
	}

	private bool IsSpawningPointReservedN(uint _point, int _world)
	{
		return _reservedPoints.ContainsKey(_world) && _reservedPoints[_world].Contains(_point);
	}
}
