/*
 * Spawns shield entities from a pool keyed by resource path. When the pool needs a new instance, a
 * shared factory builds the GameObject, registers it as an entity and leaves it inactive. Spawn
 * places the shield either at the given pose or lifted above the player's centre of mass along its
 * up vector, then assigns ownership and flags it as just spawned. The spacing uses a width
 * measured once, from the first shield ever built.
 */
using System;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ES;
using UnityEngine;
using Simulation;

sealed class ShieldSpawner
{
    [Inject] public IGameObjectFactory GameObjectFactory { get; set; }
    [Inject] public ShieldEntityPool EntityPool { get; set; }
    [Inject] public IEntityFactory EntityFactory { get; set; }

    /// <summary>
    /// The factory reads _resPath when the pool invokes it, so Spawn and Preallocate set that field
    /// before calling the pool.
    /// </summary>
    readonly Func<ShieldEntity> _shield;
    string _resPath;
    float _shieldDistanceToCOM = -1;
    ShieldSpawnData _spawnData;

    public ShieldSpawner()
    {
        _shield = () =>
        {
            var go = GameObjectFactory.Build(_resPath);
            go.SetActive(true);
            EntityFactory.BuildEntity(go.GetInstanceID(), new ShieldEntityDescriptor(go.GetComponents<MonoBehaviour>()));

            ShieldEntity returnShield = go.GetComponent<ShieldEntity>();
            // Measured once from the first built shield; shields from other paths reuse that
            // value.
            if (_shieldDistanceToCOM < 0)
                CalculateDistance(go);

            // New instances are handed to the pool inactive.
            go.SetActive(false);

            return returnShield;
        };
    }

    public ShieldEntity Spawn(string resPath, ShieldSpawnData spawnData, bool mountOnGround)
    {
        _resPath = resPath;
        _spawnData = spawnData;

        var shield = EntityPool.Use(_resPath, _shield);

        if (mountOnGround)
            BuildAndMountOnGround(shield);
        else
            MountShield(shield);

        return shield;
    }

    public void Preallocate(string resPath, int count)
    {
        _resPath = resPath;

        EntityPool.Preallocate(_resPath, count, _shield);
    }

    void MountShield(ShieldEntity entity)
    {
        var go = entity.gameObject;

        go.transform.position = _spawnData.position;
        go.transform.rotation = _spawnData.rotation;

        entity.SetOwnership(_spawnData.player, _spawnData.playerView, _spawnData.playerGamerID);
        entity.SetJustSpawned(true);
    }

    void BuildAndMountOnGround(ShieldEntity entity)
    {
        var go = entity.gameObject;
        go.SetActive(false);

        Vector3 pos = _spawnData.centerOfMass;
        Vector3 up = _spawnData.up;
        Rigidbody playerRB = _spawnData.rb;

        // Lifts the shield by half its measured width plus its ground offset along up, e.g. a
        // width of 4 and offset 0.5 place it 2.5 units above the centre of mass.
        go.transform.position = pos + up * (_shieldDistanceToCOM / 2f + entity.GetDiscShieldGroundOffset());

        Vector3 projUp = (pos - playerRB.worldCenterOfMass).normalized;
        float dot = -Vector3.Dot(up, projUp);
        // Removes the component of projUp along up, leaving a direction perpendicular to up; this
        // assumes up is a unit vector.
        Vector3 desUp = projUp + up * dot;

        // FromToRotation is built from the shield's current up, so the result depends on the
        // rotation the pooled object already has.
        go.transform.rotation = Quaternion.FromToRotation(go.transform.up, desUp);

        entity.SetOwnership(_spawnData.player, _spawnData.playerView, _spawnData.playerGamerID);
        entity.SetJustSpawned(true);
    }

    void CalculateDistance(GameObject go)
    {
        Collider[] c = go.transform.GetComponentsInChildren<Collider>();

        // Tracks the widest extent along world x across all child collider bounds, e.g. bounds
        // from -1 to 1.5 give 2.5. With no colliders the difference is negative, so measuring runs
        // again on the next build.
        float max = float.MinValue;
        float min = float.MaxValue;

        for (int i = 0; i < c.Length; i++)
        {
            Collider col = c[i];
            float maxX = col.bounds.max.x;
            float minX = col.bounds.min.x;

            if (maxX > max)
                max = maxX;
            if (minX < min)
                min = minX;
        }

        _shieldDistanceToCOM = max - min;
    }
}
