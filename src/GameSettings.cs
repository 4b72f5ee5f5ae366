using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal sealed class GameSettings : BadgeEventSource
{
    private const int CUBES_PER_BOUNDS_STEP = 64;

    private readonly Dictionary<Byte3, PlacedObject> _cells = new Dictionary<Byte3, PlacedObject>();
    private readonly HashSet<InventoryItem> _players = new HashSet<InventoryItem>();
    private readonly HashSet<InventoryItem> _activePlayers = new HashSet<InventoryItem>();
    private Action<Byte3, PlacedObject> _cubeAdded;
    private Action<Byte3, PlacedObject> _cubeRemoved;
    private Byte3 _worldSize = new Byte3(byte.MaxValue, byte.MaxValue, byte.MaxValue);
    private Byte3 _lastCube;
    private int _cubeCount;

    public void AddCubeAddedListener(Action<Byte3, PlacedObject> listener)
    {
        _cubeAdded += listener;
    }

    public void RemoveCubeAddedListener(Action<Byte3, PlacedObject> listener)
    {
        _cubeAdded -= listener;
    }

    public void AddCubeRemovedListener(Action<Byte3, PlacedObject> listener)
    {
        _cubeRemoved += listener;
    }

    public void RemoveCubeRemovedListener(Action<Byte3, PlacedObject> listener)
    {
        _cubeRemoved -= listener;
    }

    public GameObject GetCubeObject(GridPosition position)
    {
        Byte3 cell;
        return TryGetCell(position, out cell) ? GetCubeObject(cell) : null;
    }

    public GameObject GetCubeObject(Byte3 position)
    {
        PlacedObject placed = GetCube(position);
        return placed != null ? placed.GetGameObject() : null;
    }

    public PlacedObject GetCube(GridPosition position)
    {
        Byte3 cell;
        return TryGetCell(position, out cell) ? GetCube(cell) : null;
    }

    public PlacedObject GetCube(Byte3 position)
    {
        PlacedObject placed;
        _cells.TryGetValue(position, out placed);
        return placed;
    }

    public void SetCubeOwner(Byte3 position, InventoryItem owner, GameObject cubeObject)
    {
        PlacedObject placed = GetCube(position);
        if (placed != null && placed.GetIsActive())
        {
            return;
        }
        _cells[position] = new PlacedObject(cubeObject, owner, position, false);
    }

    public void ClearCubeOwner(Byte3 position, InventoryItem owner, GameObject cubeObject)
    {
        PlacedObject placed = GetCube(position);
        if (placed != null && !placed.GetIsActive() && placed.GetOwner() == owner && placed.GetGameObject() == cubeObject)
        {
            _cells.Remove(position);
        }
    }

    public bool IsCubeFilled(GridPosition position)
    {
        Byte3 cell;
        return TryGetCell(position, out cell) && IsCubeFilled(cell);
    }

    public bool IsCubeFilled(Byte3 position)
    {
        return _cells.ContainsKey(position);
    }

    public bool IsCubeEmpty(GridPosition position)
    {
        Byte3 cell;
        return !TryGetCell(position, out cell) || IsCubeEmpty(cell);
    }

    public bool IsCubeEmpty(Byte3 position)
    {
        return !_cells.ContainsKey(position);
    }

    public GridPosition GetCubeFromHit(RaycastHit hit, int targetType)
    {
        TargetType target = (TargetType)targetType;
        float inset = AimMath.GridToWorld(0.5f, target);
        Int3 cell = AimMath.ToByte3(hit.point - hit.normal * inset, target);
        GridPosition position = new GridPosition();
        position.x = cell.x;
        position.y = cell.y;
        position.z = cell.z;
        return position;
    }

    public void SetWorldSize(byte x, byte y, byte z)
    {
        _worldSize = new Byte3(x, y, z);
    }

    public Byte3 GetWorldSize()
    {
        return _worldSize;
    }

    public HashSet<InventoryItem> GetPlayers()
    {
        return _players;
    }

    public HashSet<InventoryItem> GetActivePlayers()
    {
        return _activePlayers;
    }

    public void AddPlayer(InventoryItem player)
    {
        _players.Add(player);
    }

    public void RemovePlayer(InventoryItem player)
    {
        _players.Remove(player);
        _activePlayers.Remove(player);
    }

    public int GetCubeCount()
    {
        return _cubeCount;
    }

    public List<GameObject> GetCubeObjects(Byte3 position, bool includeOwnedCells, bool includeNeighbours)
    {
        List<GameObject> objects = new List<GameObject>();
        PlacedObject placed = GetCube(position);
        if (placed != null)
        {
            AddObject(objects, placed.GetGameObject());
            if (includeOwnedCells && placed.GetOwner() != null)
            {
                foreach (PlacedObject other in _cells.Values)
                {
                    if (other.GetOwner() == placed.GetOwner())
                    {
                        AddObject(objects, other.GetGameObject());
                    }
                }
            }
        }
        if (includeNeighbours)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                for (int sign = -1; sign <= 1; sign += 2)
                {
                    int x = position.x + (axis == 0 ? sign : 0);
                    int y = position.y + (axis == 1 ? sign : 0);
                    int z = position.z + (axis == 2 ? sign : 0);
                    if (this.Contains(new Int3(x, y, z)))
                    {
                        PlacedObject neighbour = GetCube(new Byte3((byte)x, (byte)y, (byte)z));
                        if (neighbour != null)
                        {
                            AddObject(objects, neighbour.GetGameObject());
                        }
                    }
                }
            }
        }
        return objects;
    }

    public MachineModel GetMachineModel()
    {
        List<PlacedObject> cubes = new List<PlacedObject>();
        foreach (PlacedObject placed in _cells.Values)
        {
            if (placed.GetIsActive() && placed.GetOwner() != null)
            {
                cubes.Add(placed);
            }
        }
        byte[] modelData = new byte[cubes.Count * MachinePlan.BYTES_PER_CUBE];
        for (int i = 0; i < cubes.Count; i++)
        {
            InventoryItem owner = cubes[i].GetOwner();
            Byte3 cell = cubes[i].GetCoordinate();
            int offset = i * MachinePlan.BYTES_PER_CUBE;
            byte[] id = BitConverter.GetBytes(owner.GetPersistentCubeData().cubeType.ID);
            Array.Copy(id, 0, modelData, offset, id.Length);
            modelData[offset + 4] = cell.x;
            modelData[offset + 5] = cell.y;
            modelData[offset + 6] = cell.z;
            modelData[offset + 7] = (byte)owner.rotation;
            modelData[offset + 8] = (byte)(owner.primary ? 1 : 0);
        }
        return new MachineModel(modelData);
    }

    public void RemoveCube(Byte3 position)
    {
        PlacedObject placed = GetCube(position);
        if (placed == null)
        {
            return;
        }
        InventoryItem owner = placed.GetOwner();
        if (placed.GetIsActive())
        {
            List<Byte3> ownedCells = new List<Byte3>();
            foreach (KeyValuePair<Byte3, PlacedObject> pair in _cells)
            {
                if (!pair.Value.GetIsActive() && pair.Value.GetOwner() == owner)
                {
                    ownedCells.Add(pair.Key);
                }
            }
            for (int i = 0; i < ownedCells.Count; i++)
            {
                _cells.Remove(ownedCells[i]);
            }
            _cubeCount--;
            _players.Remove(owner);
            _activePlayers.Remove(owner);
        }
        _cells.Remove(position);
        if (_cubeRemoved != null)
        {
            _cubeRemoved(position, placed);
        }
    }

    public void PlaceCube(Byte3 position, InventoryItem owner, GameObject cubeObject)
    {
        PlacedObject previous = GetCube(position);
        if (previous != null && previous.GetIsActive())
        {
            RemoveCube(position);
        }
        PlacedObject placed = new PlacedObject(cubeObject, owner, position, true);
        _cells[position] = placed;
        _cubeCount++;
        _lastCube = position;
        if (owner != null)
        {
            _players.Add(owner);
            _activePlayers.Add(owner);
        }
        if (_cubeAdded != null)
        {
            _cubeAdded(position, placed);
        }
    }

    public Byte3 GetLastCube()
    {
        return _lastCube;
    }

    public IEnumerator CalculateBoundsAsync(Action<Bounds> onBoundsCalculated)
    {
        List<GameObject> objects = new List<GameObject>();
        foreach (PlacedObject placed in _cells.Values)
        {
            if (placed.HasObject())
            {
                objects.Add(placed.GetGameObject());
            }
        }
        bool hasBounds = false;
        Bounds bounds = new Bounds();
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] != null)
            {
                Collider[] colliders = objects[i].GetComponentsInChildren<Collider>(true);
                if (colliders.Length == 0)
                {
                    Encapsulate(ref bounds, ref hasBounds, new Bounds(objects[i].transform.position, Vector3.zero));
                }
                for (int j = 0; j < colliders.Length; j++)
                {
                    Encapsulate(ref bounds, ref hasBounds, colliders[j].bounds);
                }
            }
            if ((i + 1) % CUBES_PER_BOUNDS_STEP == 0)
            {
                yield return null;
            }
        }
        if (onBoundsCalculated != null)
        {
            onBoundsCalculated(bounds);
        }
    }

    public Vector3 GetMachinePosition(MachineModel model)
    {
        MachinePlan plan = model.agjt();
        int count = plan.GetCubeCount();
        if (count == 0)
        {
            return Vector3.zero;
        }
        Vector3 sum = Vector3.zero;
        for (int i = 0; i < count; i++)
        {
            sum += AimMath.GridToWorldCenter(plan[i].cubeGridPosition, TargetType.Player);
        }
        return sum / count;
    }

    private bool TryGetCell(GridPosition position, out Byte3 cell)
    {
        if (position.x < 0 || position.y < 0 || position.z < 0 || position.x > byte.MaxValue || position.y > byte.MaxValue || position.z > byte.MaxValue)
        {
            cell = new Byte3();
            return false;
        }
        cell = new Byte3((byte)position.x, (byte)position.y, (byte)position.z);
        return true;
    }

    private static void AddObject(List<GameObject> objects, GameObject cubeObject)
    {
        if (cubeObject != null && !objects.Contains(cubeObject))
        {
            objects.Add(cubeObject);
        }
    }

    private static void Encapsulate(ref Bounds bounds, ref bool hasBounds, Bounds other)
    {
        if (hasBounds)
        {
            bounds.Encapsulate(other);
        }
        else
        {
            bounds = other;
            hasBounds = true;
        }
    }
}
