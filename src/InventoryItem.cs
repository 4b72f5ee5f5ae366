using System.Collections.Generic;
using UnityEngine;

internal sealed class InventoryItem
{
    private readonly CubeGroup _group;
    private readonly PersistentCubeData _cubeData;

    public Byte3 cubeGridPosition;
    public int rotation;
    public int health;
    public int maxHealth;
    public int shield;
    public int maxShield;
    public int structureHealth;
    public int currentStructureHealth;
    public int cubeHealth;
    public float cpuLost;
    public bool primary;
    public bool isConnected;
    public bool inGraph;
    public Vector3 centerMass;
    public float mass;
    public float weightFactor;
    public float horizontalAimAngle;
    public float verticalAimAngle;
    public int colorPaletteIndex;
    public Color paletteDiffuseColor;
    public int photonId;
    public int protectionHealth;
    public int collisionTeamId;
    public int collisionWeakpointIndex;
    public ViewState[] cubeBounds;
    public CubeInstance cubeInstance { get; private set; }
    public readonly List<Byte3> childOnlyConnections = new List<Byte3>();

    public InventoryItem(CubeGroup group, PersistentCubeData cubeData, Byte3 gridPosition, int rotation)
    {
        _group = group;
        _cubeData = cubeData;
        cubeGridPosition = gridPosition;
        this.rotation = rotation;
    }

    public PersistentCubeData GetCubeData()
    {
        return _cubeData;
    }

    public PersistentCubeData GetPartCubeData()
    {
        return _cubeData;
    }

    public PersistentCubeData GetPersistentCubeData()
    {
        return _cubeData;
    }

    public PersistentCubeData GetPersistentData()
    {
        return _cubeData;
    }

    public PersistentCubeData GetCube()
    {
        return _cubeData;
    }

    public PersistentCubeData GetCubeTypeComponent()
    {
        return _cubeData;
    }

    public PersistentCubeData GetDefinition()
    {
        return _cubeData;
    }

    public CubeGroup GetCubeGroup()
    {
        return _group;
    }

    public CubeGroup GetOwnerGroup()
    {
        return _group;
    }

    public CubeGroup GetGroup()
    {
        return _group;
    }

    public CubeGroup GetConnectionNode()
    {
        return _group;
    }

    public ConnectionData GetConnectionData()
    {
        return new ConnectionData(this);
    }

    public Byte3 cubeGridPos
    {
        get { return cubeGridPosition; }
    }

    public Byte3 GridPos
    {
        get { return cubeGridPosition; }
    }

    public Byte3 location
    {
        get { return cubeGridPosition; }
    }

    public Byte3 gridLocation
    {
        get { return cubeGridPosition; }
    }

    public Byte3 gridPosition
    {
        get { return cubeGridPosition; }
    }

    public Byte3 cubeKey
    {
        get { return cubeGridPosition; }
    }

    public int uniqueId
    {
        get { return (int)Byte3.GridKey(cubeGridPosition.x, cubeGridPosition.y, cubeGridPosition.z); }
    }

    public int CubeRotation
    {
        get { return rotation; }
    }

    public int primaryRotation
    {
        get { return rotation; }
    }

    public int remainingHealth
    {
        get { return health; }
    }

    public int fullHealth
    {
        get { return maxHealth; }
    }

    public int shieldAmount
    {
        get { return shield; }
    }

    public bool isPrimaryConstructionBlock
    {
        get { return primary; }
    }

    public Vector3 CenterMass
    {
        get { return centerMass; }
    }

    public float cubeMass
    {
        get { return mass; }
    }

    public ViewState[] CubeBounds
    {
        get { return cubeBounds; }
    }

    public void SetCubeInstance(CubeInstance instance)
    {
        cubeInstance = instance;
    }

    public bool IsDestroyed()
    {
        return health <= 0;
    }

    public bool IsEmpty()
    {
        return IsDestroyed();
    }

    public bool IsRotationAllowed(Quaternion extraRotation, Vector3 direction, Vector3 offset)
    {
        Vector3 rotated = extraRotation * direction;
        int axes = 0;
        if (Mathf.Abs(rotated.x) > 0.5f)
        {
            axes++;
        }
        if (Mathf.Abs(rotated.y) > 0.5f)
        {
            axes++;
        }
        if (Mathf.Abs(rotated.z) > 0.5f)
        {
            axes++;
        }
        return axes == 1;
    }
}
