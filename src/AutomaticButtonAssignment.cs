using Simulation.Hardware.Movement;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class AutomaticButtonAssignment
{
    public void PopulateCubeControls(FasterList<Transform> cubeTransforms)
    {
        for (int i = 0; i < cubeTransforms.Count; i++)
        {
            Transform cube = cubeTransforms[i];
            if (cube == null || cube.GetComponent<CubeInput>() != null)
            {
                continue;
            }
            if (NeedsInput(cube))
            {
                cube.gameObject.AddComponent<CubeInput>();
            }
        }
    }

    private static bool NeedsInput(Transform cube)
    {
        MonoBehaviour[] behaviours = cube.GetComponents<MonoBehaviour>();
        for (int i = 0; i < behaviours.Length; i++)
        {
            if (behaviours[i] is ICubeInputComponent)
            {
                return true;
            }
        }
        return false;
    }
}
