/*
 * Supplies cube GameObjects in two ways. BuildCube takes one from the injected pool, keyed by the
 * cube type ID as a string, with a builder from the editor prefab passed along, then places it.
 * BuildDummyCube makes a separate instance through the base class, strips its DestroyOnDummyCube
 * parts unless told to keep them, and switches it to ghost colliders.
 */
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;


internal sealed class CubeFactory : CubeFactoryBase, ICubeFactory, IEditorCubeFactory
{
    public CubeFactory()
	{
	}

	private GameObjectPool pool;

	[Inject]
	internal GameObjectPool CubePool
	{
		get
		{
			return this.pool;
		}
		set
		{
			this.pool = value;
		}
	}

	private GameObject GetPooledCube(CubeTypeID cubeType)
	{
        string poolID = cubeType.ID.ToString();

        // The pool receives the lambda and decides when a new cube is built from the editor
        // prefab.
        GameObject go = this.CubePool.Use(poolID, () => this.BuildCubeFromEditorPrefab(cubeType));

		go.SetActive(true);

		go.name = poolID;
		
		return go;
	}

	protected override bool IsPooled()
	{
		return true;
	}

	public GameObject BuildCube(CubeTypeID cubeType, Vector3 position, Quaternion rotation, TargetType targetType)
	{
		GameObject gameObject = this.GetPooledCube(cubeType);
		Transform transform = gameObject.transform;
		transform.position = position;
		transform.rotation = rotation;
		return gameObject;
	}

	public GameObject BuildDummyCube(CubeTypeID cubeType, bool keepDummyParts)
	{
		GameObject gameObject = base.BuildCubeInstance(cubeType, true);
		// DestroyImmediate removes the dummy parts at once, so the collider switch that follows
		// never reaches them.
		this.RemoveDummyParts(gameObject, keepDummyParts);
		this.SwitchToGhostColliders(gameObject);
		return gameObject;
	}

	private void RemoveDummyParts(GameObject cube, bool keepDummyParts)
	{
		DestroyOnDummyCube[] componentsInChildren = cube.GetComponentsInChildren<DestroyOnDummyCube>();
		int i = 0;
		int num = componentsInChildren.Length;
		while (i < num)
		{
			// With keepDummyParts true, the loop removes nothing.
			if (!keepDummyParts)
			{
				UnityEngine.Object.DestroyImmediate(componentsInChildren[i].gameObject);
			}
			i++;
		}
	}

	private void SwitchToGhostColliders(GameObject cube)
	{
		Mothership.GhostCubeSpecificCollision componentInChildren = cube.GetComponentInChildren<Mothership.GhostCubeSpecificCollision>();
		if (componentInChildren != null)
		{
			componentInChildren.SwitchToGhostCubeColliders();
		}
	}

	private GameObject BuildCubeFromEditorPrefab(CubeTypeID cubeType)
	{
		CubeTypeData cubeTypeData = allv.CubeTypeDataOf(cubeType);
		CubeInstance component = cubeTypeData.prefab.GetComponent<CubeInstance>();
		// Built from the prefab's editorCube. It then gets a CubeInstance initialised from the
		// prefab's own and a colour updater, and is parented under the cube root.
		GameObject gameObject = allw.Build(component.editorCube);
		CubeInstance cubeInstance = gameObject.AddComponent<CubeInstance>();
		cubeInstance.Init(component);
		gameObject.AddComponent<Mothership.CubeColorUpdater>();
		gameObject.transform.parent = CubeRootProvider.afan().afao();
		return gameObject;
	}
}
