using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal abstract class CubeFactoryBase
{
    [Inject]
    internal ICubeList allv { get; set; }

    [Inject]
    internal IGameObjectFactory allw { get; set; }

    protected abstract bool IsPooled();

    protected GameObject BuildCubeInstance(CubeTypeID cubeType, bool active)
    {
        CubeInstance source = allv.CubeTypeDataOf(cubeType).prefab.GetComponent<CubeInstance>();
        GameObject cube = allw.Build(source.editorCube);
        cube.AddComponent<CubeInstance>().Init(source);
        cube.name = cubeType.ID.ToString();
        cube.SetActive(active);
        return cube;
    }
}
