using System.Collections.Generic;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

internal sealed class CentreRobotCommand : ICommand
{
    [Inject]
    internal BadgeEventSource MachineMap { private get; set; }

    public void Execute()
    {
        HashSet<InventoryItem> cubes = MachineMap.GetPlayers();
        if (cubes.Count == 0)
        {
            return;
        }
        int minX = int.MaxValue, minZ = int.MaxValue, maxX = int.MinValue, maxZ = int.MinValue;
        foreach (InventoryItem cube in cubes)
        {
            minX = System.Math.Min(minX, cube.location.x);
            minZ = System.Math.Min(minZ, cube.location.z);
            maxX = System.Math.Max(maxX, cube.location.x);
            maxZ = System.Math.Max(maxZ, cube.location.z);
        }
        Byte3 size = MachineMap.GetWorldSize();
        int offsetX = (size.x - (maxX - minX + 1)) / 2 - minX;
        int offsetZ = (size.z - (maxZ - minZ + 1)) / 2 - minZ;
        if (offsetX == 0 && offsetZ == 0)
        {
            return;
        }
        List<InventoryItem> moved = new List<InventoryItem>(cubes);
        List<GameObject> objects = new List<GameObject>(moved.Count);
        for (int i = 0; i < moved.Count; i++)
        {
            objects.Add(MachineMap.GetCubeObject(moved[i].location));
            MachineMap.RemoveCube(moved[i].location);
        }
        Vector3 shift = AimMath.GridToWorld(new Vector3(offsetX, 0f, offsetZ), TargetType.Player);
        for (int i = 0; i < moved.Count; i++)
        {
            InventoryItem cube = moved[i];
            cube.cubeGridPosition = new Byte3((byte)(cube.location.x + offsetX), cube.location.y, (byte)(cube.location.z + offsetZ));
            if (objects[i] != null)
            {
                objects[i].transform.position += shift;
            }
            MachineMap.PlaceCube(cube.cubeGridPosition, cube, objects[i]);
        }
    }
}
