using UnityEngine;

internal sealed partial class MachineLoader
{
	private const int CUBES_PER_FRAME = 20;

	private sealed partial class MachineLoadEnumerator
	{
		public bool MoveNext()
		{
			switch (state)
			{
				case 0:
					owner.ShowLoadingScreen();
					index = 0;
					bounds = new Bounds();
					cubeEnumerator = machineData.GetCubes().GetEnumerator();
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
					owner.HideLoadingScreen();
					isDone = true;
					owner._onLoaded(callbackId);
					if (onComplete != null)
					{
						onComplete();
					}
					return false;
				default:
					return false;
			}
		}

		private void BuildCurrentCube()
		{
			CubeTypeID cubeId = (CubeTypeID)currentCube.descriptorId;
			CubeTypeData typeData = owner.CubeList.CubeTypeDataOf(cubeId);
			if (typeData == null)
			{
				return;
			}
			cubeGroup = new CubeGroup();
			currentCubeType = new InventoryItem(cubeGroup, typeData.cubeData, currentCube.cubeGridPosition, currentCube.rotation);
			currentCubeType.primary = currentCube.primary;
			currentCubeType.colorPaletteIndex = currentCube.paletteIndex;
			currentCubeType.health = owner.CubeList.GetCubeHealth(currentCube.descriptorId);
			currentCubeType.maxHealth = currentCubeType.health;
			cubeGroup.SetKineticData(currentCubeType);
			Vector3 position = AimMath.GridToWorldCenter(currentCube.cubeGridPosition, TargetType.Player);
			cubeObject = owner.CubeFactory.BuildCube(cubeId, position, CubePlacement.MatrixForRotation(currentCube.rotation), TargetType.Player);
			if (cubeObject == null)
			{
				return;
			}
			cubeObject.GetComponent<Mothership.CubeColorUpdater>().ApplyColor(owner._colorPalette[currentCube.paletteIndex]);
			cubeList.PlaceCube(currentCube.cubeGridPosition, currentCubeType, cubeObject);
			colliders = cubeObject.GetComponentsInChildren<Collider>();
			for (colliderIndex = 0; colliderIndex < colliders.Length; colliderIndex++)
			{
				currentCollider = colliders[colliderIndex];
				if (index == 0 && colliderIndex == 0)
				{
					bounds = currentCollider.bounds;
				}
				else
				{
					bounds.Encapsulate(currentCollider.bounds);
				}
			}
		}
	}
}
