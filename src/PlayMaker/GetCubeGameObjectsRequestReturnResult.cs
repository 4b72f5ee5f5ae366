using System;

namespace PlayMaker
{
    internal sealed class GetCubeGameObjectsRequestReturnResult : IPlaymakerRequestReturnResults
    {
        public Array cubeGameObjects;
        public int numberOfRegularCubesInCrate;
        public int numberOfPremiumCubesInCrate;

        public void SetDefaultReturnResults()
        {
            cubeGameObjects = null;
            numberOfRegularCubesInCrate = 0;
            numberOfPremiumCubesInCrate = 0;
        }
    }
}
