/// <summary>
/// Builds a kinematic rigidbody for a set of grid cubes and places it in the world.
/// CreatePhysicsBody creates a root object, and CreateBody adds a child under it that holds the
/// Rigidbody and an InactiveTerrainDetector. SetupBody then sums the items' masses and reparents
/// each item's cube object under that child. Afterwards the root is moved and rotated from the
/// pivot, position and rotation arguments. AdjustMass updates an existing body's mass when items
/// are added or removed.
/// </summary>
internal static class PhysicsBodyFactory {
    public static RigidbodyStripper CreatePhysicsBody(Svelto.DataStructures.FasterList<UnityEngine.Transform> transforms, Svelto.DataStructures.FasterList<InventoryItem> items, UnityEngine.Vector3 pivot, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation, BadgeEventSource grid, TargetType targetType) {
        UnityEngine.GameObject root = new UnityEngine.GameObject(StringResolver.ResolveString(1518504139));
        RigidbodyStripper body = CreateBody(transforms, items, grid, root.transform, targetType);
        // The root position is pivot + position − (pivot + rotation·(position − pivot)). For
        // example, with the pivot at the origin, position (1,0,0) and a 90° turn about Y, the
        // rotated point is (0,0,-1), so the root goes to (1,0,1).
        UnityEngine.Vector3 offset = position - pivot;
        UnityEngine.Vector3 rotated = pivot + rotation * offset;
        root.transform.position = pivot + position - rotated;
        root.transform.rotation = rotation * root.transform.rotation;
        return body;
    }
    private static RigidbodyStripper CreateBody(Svelto.DataStructures.FasterList<UnityEngine.Transform> transforms, Svelto.DataStructures.FasterList<InventoryItem> items, BadgeEventSource grid, UnityEngine.Transform parent, TargetType targetType) {
        UnityEngine.GameObject bodyObject = new UnityEngine.GameObject(StringResolver.ResolveString(1518504097));
        UnityEngine.Transform bodyTransform = bodyObject.transform;
        bodyTransform.parent = parent;
        // The stripper receives the transform list and the root object, which is the body's
        // parent.
        RigidbodyStripper stripper = new RigidbodyStripper(transforms, bodyObject.transform.parent.gameObject);
        stripper.primaryRigidbody = bodyObject.AddComponent<UnityEngine.Rigidbody>();
        stripper.primaryRigidbody.useGravity = true;
        // The body starts kinematic, so physics does not move it and useGravity has no effect
        // until isKinematic is cleared.
        stripper.primaryRigidbody.isKinematic = true;
        bodyObject.AddComponent<InactiveTerrainDetector>();
        SetupBody(stripper.primaryRigidbody, items, grid);
        return stripper;
    }
    /// <summary>
    /// Either list may be null and is then skipped. The new mass is the current mass plus added
    /// masses minus removed masses. For example, 10 + 2 − 3 gives 9.
    /// </summary>
    internal static void AdjustMass(UnityEngine.Rigidbody rigidbody, Svelto.DataStructures.FasterList<InventoryItem> removed, Svelto.DataStructures.FasterList<InventoryItem> added) {
        float mass = rigidbody.mass;
        if (added != null) {
            for (int i = 0; i < added.Count; i++) {
                mass += added[i].mass;
            }
        }
        if (removed != null) {
            for (int i = 0; i < removed.Count; i++) {
                mass -= removed[i].mass;
            }
        }
        rigidbody.mass = mass;
    }
    private static void SetupBody(UnityEngine.Rigidbody rigidbody, Svelto.DataStructures.FasterList<InventoryItem> items, BadgeEventSource grid) {
        SetMass(rigidbody, items);
        ParentCubes(rigidbody.transform, items, grid);
    }
    /// <summary>
    /// Overwrites any existing mass with the plain sum of the item masses, which is 0 for an empty
    /// list.
    /// </summary>
    private static void SetMass(UnityEngine.Rigidbody rigidbody, Svelto.DataStructures.FasterList<InventoryItem> items) {
        float mass = 0f;
        for (int i = 0; i < items.Count; i++) {
            InventoryItem item = items[i];
            mass += item.mass;
        }
        rigidbody.mass = mass;
    }
    private static void ParentCubes(UnityEngine.Transform parent, Svelto.DataStructures.FasterList<InventoryItem> items, BadgeEventSource grid) {
        // Each item's cube object is looked up by its grid location. Objects flagged as reused in
        // the item's persistent data keep their current parent.
        for (int i = items.Count - 1; i >= 0; i--) {
            InventoryItem item = items[i];
            UnityEngine.GameObject cubeObject = grid.GetCubeObject(item.location);
            if (!IsReused(item)) {
                cubeObject.transform.parent = parent;
            }
        }
    }
    private static bool IsReused(InventoryItem item) {
        return item.GetPersistentData().isGoReused;
    }
}
