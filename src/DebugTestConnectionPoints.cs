/*
 * Debug view for cube connections: each frame while displayConnectedCubes is on, it finds the cube
 * at this object's position in the injected machineMap and draws lines for one frame. Magenta
 * lines run from the cube to the centre of every cell it connects to, and green lines show each of
 * its own connection points: a line out to the point's rotated offset, then one along its rotated
 * direction. Positions are converted between world space and grid cells with AimMath, using the
 * target type taken from the object's layer.
 */
using UnityEngine;

public sealed class DebugTestConnectionPoints : MonoBehaviour
{
	public bool displayConnectedCubes;
	Transform T;

	[Svelto.IoC.Inject]
	internal BadgeEventSource machineMap
	{
		set { _machinemap = value; }
		private get { return _machinemap; }
	}
	BadgeEventSource _machinemap;

	void Awake()
	{
		T = transform;
	}

	void Update()
	{
		if (displayConnectedCubes)
		{
			var pos = T.position; // V3
			TargetType targetType = LayerClassifier.ConvertLayerToTargetType(gameObject.layer);
			// Turns the world position into the grid cell used as the lookup key in machineMap.
			var mainPosInt = AimMath.ToByte3(pos, targetType);

			var machiningModel = machineMap.GetCube((Byte3)mainPosInt);

			// What connection points does it have?
			var rotation = CubePlacement.CachedQuaternion(machiningModel.GetOwner().primaryRotation);

			var connectedBackList = machiningModel.GetOwner().GetConnectionData().GetTargetConnectionPoints();
			for (int i = 0; i < connectedBackList.Count; i++)
			{
				var item = connectedBackList[i];
				var offset = AimMath.Convert(item.GetConnectionCellPosition().mainCellPosition, targetType);
                // Adds half a cell so the line ends at the cell's centre, not at its corner.
                offset += AimMath.Convert(Vector3.one * 0.5f, targetType);

				// Duration 0 draws the line for one frame only, and depthTest false keeps it
				// visible through geometry.
				Debug.DrawLine(pos, offset, Color.magenta, 0f, false);
			}


			var connectionPointsBackList = machiningModel.GetOwner().GetConnectionData().GetConnectionPoints();
			for (int i = 0; i < connectionPointsBackList.Count; i++)
			{
				var connectionPointToTest = connectionPointsBackList[i];
				// The offset and direction are rotated by the cube's primary rotation before
				// conversion, so the lines follow how the cube is placed.
				var pointOffset = AimMath.Convert(rotation * connectionPointToTest.offset, targetType);
				var pointDirection = AimMath.Convert(rotation * connectionPointToTest.direction, targetType);

				Debug.DrawLine(pos, pos + pointOffset, Color.green, 0f, false);
				Debug.DrawLine(pos + pointOffset, pos + pointOffset + pointDirection, Color.green, 0f, false);
			}
		}
	}
}
