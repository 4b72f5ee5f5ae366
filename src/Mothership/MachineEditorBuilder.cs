using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    internal sealed class MachineEditorBuilder
    {
        private static readonly Byte3[] _neighbourOffsets =
        {
            new Byte3(1, 0, 0), new Byte3(255, 0, 0),
            new Byte3(0, 1, 0), new Byte3(0, 255, 0),
            new Byte3(0, 0, 1), new Byte3(0, 0, 255)
        };

        [Inject]
        internal BadgeEventSource MachineMap { private get; set; }

        [Inject]
        internal IEditorCubeFactory CubeFactory { private get; set; }

        [Inject]
        internal ICubeList CubeList { private get; set; }

        [Inject]
        internal CubePlacementHandler PlacementHandler { private get; set; }

        public GameObject BuildCubeAtGridPosition(GridPosition gridPosition, GridPosition adjacentGridPos, CubeFace cubeUp, CubeTypeID cubeType, int rotation, GameObject cubeCaster, Quaternion cubeRotation)
        {
            Byte3 size = MachineMap.GetWorldSize();
            if (!IsInside(gridPosition, size))
            {
                return null;
            }
            Byte3 cell = new Byte3((byte)gridPosition.x, (byte)gridPosition.y, (byte)gridPosition.z);
            bool overlaps = !MachineMap.IsCubeEmpty(cell);
            bool attached = cell.y == 0 || (IsInside(adjacentGridPos, size) && MachineMap.IsCubeFilled(adjacentGridPos));
            if (!PlacementHandler.TryPlaceCube(cubeType, new CubePlacementFlags(false, attached, overlaps, false)))
            {
                return null;
            }
            PersistentCubeData cubeData = CubeList.CubeTypeDataOf(cubeType).cubeData;
            GameObject cube = CubeFactory.BuildCube(cubeType, AimMath.GridToWorld(cell, TargetType.Player), cubeRotation, TargetType.Player);
            CubeGroup group = new CubeGroup();
            InventoryItem item = new InventoryItem(group, cubeData, cell, rotation);
            group.SetKineticData(item);
            LinkNeighbours(group, cell);
            MachineMap.PlaceCube(cell, item, cube);
            return cube;
        }

        private void LinkNeighbours(CubeGroup group, Byte3 cell)
        {
            for (int i = 0; i < _neighbourOffsets.Length; i++)
            {
                Byte3 neighbourCell = cell + _neighbourOffsets[i];
                PlacedObject neighbour = MachineMap.GetCube(neighbourCell);
                if (neighbour != null && neighbour.GetOwner() != null)
                {
                    CubeGroup neighbourGroup = neighbour.GetOwner().GetGroup();
                    group.GetNeighbours().Add(neighbourGroup);
                    neighbourGroup.GetNeighbours().Add(group);
                }
            }
        }

        private static bool IsInside(GridPosition position, Byte3 size)
        {
            return position.x >= 0 && position.y >= 0 && position.z >= 0 && position.x < size.x && position.y < size.y && position.z < size.z;
        }
    }
}
