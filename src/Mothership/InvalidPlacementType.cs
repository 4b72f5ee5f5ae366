/*
 * Reasons an attempt to place a cube is rejected, such as the CPU limit or overlapping cubes.
 */
namespace Mothership
{

	public enum InvalidPlacementType
	{
		AttemptPlaceCube_NoneLeft,
		AttemptPlaceCube_OverCPULimit,
		AttemptPlaceCube_MaxWeaponCategories,
		AttemptPlaceCube_OverlappingCubes,
		AttemptPlaceCube_OverlappingMirrorGhost,
	};

}
