using UnityEngine;

internal sealed class CubeInstance : MonoBehaviour
{
    public GameObject editorCube;
    public GameObject simulationCube;

    public void Init(CubeInstance source)
    {
        editorCube = source.editorCube;
        simulationCube = source.simulationCube;
    }
}
