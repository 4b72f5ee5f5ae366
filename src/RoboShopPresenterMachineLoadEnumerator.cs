using UnityEngine;

internal sealed partial class RoboShopPresenter
{
    private sealed partial class MachineLoadEnumerator
    {
        private const int CUBES_PER_FRAME = 20;

        public bool MoveNext()
        {
            switch (state)
            {
                case 0:
                    index = 0;
                    bounds = new Bounds();
                    cubeCount = machine.agjt().GetCubeCount();
                    cubeEnumerator = machine.agjt().GetCubes().GetEnumerator();
                    state = 1;
                    current = null;
                    return true;
                case 1:
                    int builtThisFrame = 0;
                    while (cubeEnumerator.MoveNext())
                    {
                        currentCube = cubeEnumerator.Current;
                        BuildCurrentCube();
                        index++;
                        builtThisFrame++;
                        if (builtThisFrame >= CUBES_PER_FRAME)
                        {
                            current = null;
                            return true;
                        }
                    }
                    Dispose();
                    isFinished = true;
                    FinishLoading();
                    return false;
                default:
                    return false;
            }
        }

        private void BuildCurrentCube()
        {
            Vector3 position = AimMath.GridToWorldCenter(currentCube.cubeGridPosition, TargetType.Player);
            cubeObject = owner.CubeFactory.BuildCube((CubeTypeID)currentCube.descriptorId, position, CubePlacement.MatrixForRotation(currentCube.rotation), TargetType.Player);
            if (cubeObject == null)
            {
                return;
            }
            owner._robotCubeObjects.Add(cubeObject);
            hits = cubeObject.GetComponentsInChildren<Collider>();
            for (hitIndex = 0; hitIndex < hits.Length; hitIndex++)
            {
                hit = hits[hitIndex];
                if (index == 0 && hitIndex == 0)
                {
                    bounds = hit.bounds;
                }
                else
                {
                    bounds.Encapsulate(hit.bounds);
                }
            }
        }
    }
}
