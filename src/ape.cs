using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal abstract class ape
{
    [Inject]
    internal ICubeList allv { get; set; }

    [Inject]
    internal IGameObjectFactory allw { get; set; }

    protected abstract bool IsPooled();

    protected GameObject psx(CubeTypeID cubeType, bool active)
    {
        CubeInstance source = allv.CubeTypeDataOf(cubeType).prefab.GetComponent<CubeInstance>();
        GameObject cube = allw.Build(source.editorCube);
        cube.AddComponent<CubeInstance>().Init(source);
        cube.name = cubeType.ID.ToString();
        cube.SetActive(active);
        return cube;
    }
}
