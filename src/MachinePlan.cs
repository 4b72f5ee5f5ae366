using System;
using Svelto.DataStructures;

internal sealed class MachinePlan
{
    public const int BYTES_PER_CUBE = 9;
    private const byte PRIMARY_FLAG = 1;

    private readonly FasterList<CubePlacement> _cubes;

    public MachinePlan(byte[] modelData, byte[] colorData)
    {
        int cubeCount = modelData == null ? 0 : modelData.Length / BYTES_PER_CUBE;
        _cubes = new FasterList<CubePlacement>(cubeCount);
        for (int i = 0; i < cubeCount; i++)
        {
            int offset = i * BYTES_PER_CUBE;
            uint descriptorId = BitConverter.ToUInt32(modelData, offset);
            Byte3 position = new Byte3(modelData[offset + 4], modelData[offset + 5], modelData[offset + 6]);
            byte rotation = modelData[offset + 7];
            bool primary = (modelData[offset + 8] & PRIMARY_FLAG) != 0;
            CubePlacement cube = new CubePlacement(descriptorId, position, rotation, primary);
            if (colorData != null && i < colorData.Length)
            {
                cube.paletteIndex = colorData[i];
            }
            _cubes.Add(cube);
        }
    }

    public CubePlacement this[int index]
    {
        get { return _cubes[index]; }
    }

    public FasterList<CubePlacement> GetCubes()
    {
        return _cubes;
    }

    public FasterList<CubePlacement> ades()
    {
        return _cubes;
    }

    public int GetCubeCount()
    {
        return _cubes.Count;
    }

    public int ader()
    {
        return _cubes.Count;
    }

    public void adev(CubePlacement cube)
    {
        _cubes.Remove(cube);
    }
}
