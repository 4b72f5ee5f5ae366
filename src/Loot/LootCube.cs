/*
 * Holds one loot entry: a cube id, a count and a rarity, set once by the constructor through
 * private setters and exposed through read-only properties, so values can't change afterwards.
 */
namespace Loot
{
    public class LootCube
    {
        private uint _cubeId;
        private uint _numberCubes;
        private CubeRarity _rarity;

        /// <summary>
        /// No checks: a zero count or any id is stored as given.
        /// </summary>
        public LootCube(uint cubeId, uint numberCubes, CubeRarity rarity)
        {
            SetCubeId(cubeId);
            SetNumberCubes(numberCubes);
            SetRarity(rarity);
        }

        private void SetCubeId(uint cubeId)
        {
            _cubeId = cubeId;
        }

        public uint cubeId
        {
            get { return _cubeId; }
        }

        private void SetNumberCubes(uint numberCubes)
        {
            _numberCubes = numberCubes;
        }

        public uint numberCubes
        {
            get { return _numberCubes; }
        }

        private void SetRarity(CubeRarity rarity)
        {
            _rarity = rarity;
        }

        public CubeRarity rarity
        {
            get { return _rarity; }
        }
    }
}
