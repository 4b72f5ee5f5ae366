using System.Collections.Generic;
using Svelto.IoC;

internal sealed class MissionService : IMissionService
{
    private readonly Dictionary<CubeTypeID, ICubeType> _cubeTypes = new Dictionary<CubeTypeID, ICubeType>();

    [Inject]
    internal IAchievements CubeCatalog { private get; set; }

    [Inject]
    internal CubeConfig CubeCounts { private get; set; }

    public ICubeType GetCubeType(CubeTypeID cubeId)
    {
        ICubeType cubeType;
        if (!_cubeTypes.TryGetValue(cubeId, out cubeType))
        {
            cubeType = new CatalogCubeType(cubeId, CubeCatalog.GetCubeInfo(cubeId));
            _cubeTypes.Add(cubeId, cubeType);
        }
        return cubeType;
    }

    public long GetCubePrice(CubeTypeID cubeId)
    {
        return CubeCatalog.GetCubePrice(cubeId);
    }

    public Loot.CubeRarity GetCubeRarity(CubeTypeID cubeId)
    {
        return CubeCatalog.GetCubeRarity(cubeId);
    }

    public int GetCubeStock(CubeTypeID cubeId)
    {
        return (int)CubeCounts.GetCubeAvailable(cubeId);
    }

    public bool IsCatalogLoaded()
    {
        return CubeCatalog.IsLoaded();
    }

    private sealed class CatalogCubeType : ICubeType
    {
        public readonly CubeTypeID Id;
        public readonly CubeKind Kind;

        public CatalogCubeType(CubeTypeID id, CubeKind kind)
        {
            Id = id;
            Kind = kind;
        }
    }
}
