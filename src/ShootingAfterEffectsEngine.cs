/*
 * Drives firing after-effects: recoil impulse, camera shake, pooled muzzle flashes and firing
 * sounds. Add stores each node by ID, preallocates its muzzle flash and subscribes four handlers
 * to the node's after-effect events. Each handler receives a node ID, looks it up, and ignores IDs
 * no longer registered. Remove reverses both steps. The muzzle flash factory reads
 * _muzzleFlashPrefab when it runs, so that field is set before every pool request.
 */
using System.Collections.Generic;
using Fabric;
using Simulation;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

sealed class ShootingAfterEffectsEngine : INodeEngine<INode>, INodesEngine
{
    GameObject _muzzleFlashPrefab;

    readonly System.Func<GameObject> _muzzleFlashFunc;

    /// <summary>
    /// Keyed by node ID; Dictionary.Add throws if the same ID is added twice.
    /// </summary>
    readonly Dictionary<int, ShootingAfterEffectsNode> _nodes = new Dictionary<int, ShootingAfterEffectsNode>();

    [Inject]
    internal GameObjectPool ObjectPool { get; private set; }

    [Inject]
    internal IGameObjectFactory GameObjectFactory { private get; set; }

    [Inject]
    internal CommandBuilder Config { get; private set; }

    public ShootingAfterEffectsEngine()
    {
        _muzzleFlashFunc = CreateMuzzleFlash;
    }

    public System.Type[] AcceptedNodes()
    {
        return new[] { typeof(ShootingAfterEffectsNode) };
    }

    public void Add(INode obj)
    {
        ShootingAfterEffectsNode node = obj as ShootingAfterEffectsNode;

        _nodes.Add(node.ID, node);

        PreallocateMuzzleFlash(node.weaponOwner.isEnemy, node.muzzleFlashComponent);

        node.afterEffectsComponent.applyRecoil.subscribers += OnApplyRecoil;
        node.afterEffectsComponent.applyCamShake.subscribers += OnApplyCamShake;
        node.afterEffectsComponent.playMuzzleFlash.subscribers += OnPlayMuzzleFlash;
        node.afterEffectsComponent.playFiringSound.subscribers += OnPlayFiringSound;
    }

    public void Remove(INode obj)
    {
        ShootingAfterEffectsNode node = obj as ShootingAfterEffectsNode;

        _nodes.Remove(node.ID);

        node.afterEffectsComponent.applyRecoil.subscribers -= OnApplyRecoil;
        node.afterEffectsComponent.applyCamShake.subscribers -= OnApplyCamShake;
        node.afterEffectsComponent.playMuzzleFlash.subscribers -= OnPlayMuzzleFlash;
        node.afterEffectsComponent.playFiringSound.subscribers -= OnPlayFiringSound;
    }

    void OnApplyRecoil(IPlayAfterEffectsComponent component, int nodeId)
    {
        ShootingAfterEffectsNode node;

        if (_nodes.TryGetValue(nodeId, out node))
            ApplyRecoil(node);
    }

    void OnApplyCamShake(IPlayAfterEffectsComponent component, int nodeId)
    {
        ShootingAfterEffectsNode node;

        // Camera shake plays only for weapons owned by the local player.
        if (_nodes.TryGetValue(nodeId, out node) && node.weaponOwner.weaponOwnedByMe)
            ShakeCamera(node.camShakeComponent);
    }

    void OnPlayMuzzleFlash(IPlayAfterEffectsComponent component, int nodeId)
    {
        ShootingAfterEffectsNode node;

        if (_nodes.TryGetValue(nodeId, out node))
            PlayMuzzleFlash(node);
    }

    void OnPlayFiringSound(IPlayAfterEffectsComponent component, int nodeId)
    {
        ShootingAfterEffectsNode node;

        if (_nodes.TryGetValue(nodeId, out node))
            PlayFiringSound(node);
    }

    GameObject CreateMuzzleFlash()
    {
        return ObjectPool.AddRecycleOnDisableForGameObject(_muzzleFlashPrefab, true, true);
    }

    /// <summary>
    /// Selects the enemy or friendly prefab and preallocates two pooled instances under its name.
    /// </summary>
    void PreallocateMuzzleFlash(bool enemy, IWeaponMuzzleFlash muzzleFlash)
    {
        _muzzleFlashPrefab = enemy ? muzzleFlash.muzzleFlashPrefabEnemy : muzzleFlash.muzzleFlashPrefab;

        ObjectPool.Preallocate(_muzzleFlashPrefab.name, 2, _muzzleFlashFunc);
    }

    /// <summary>
    /// Posts the firing sound on the weapon's own GameObject rather than a pooled host.
    /// </summary>
    void PlayFiringSound(ShootingAfterEffectsNode node)
    {
        Transform weaponTransform = node.transformComponent.T;
        string firingAudio = node.firingAudioComponent.firingAudio;

        EventManager.Instance.PostEvent(firingAudio, EventAction.PlaySound, null, weaponTransform.gameObject);
    }

    /// <summary>
    /// Shows a flash only while the weapon object is active and not zoomed. Enemy owners get the
    /// enemy prefab when it exists, otherwise the friendly one is used. If neither yields an
    /// instance, an error is logged and nothing attaches.
    /// </summary>
    void PlayMuzzleFlash(ShootingAfterEffectsNode node)
    {
        Transform weaponTransform = node.transformComponent.T;
        IWeaponMuzzleFlash muzzleFlash = node.muzzleFlashComponent;
        Transform verticalTransform = node.weaponRotationTransforms.verticalTransform;

        if (weaponTransform.gameObject.activeSelf && !node.zoomedComponent.isZoomed)
        {
            GameObject flash = null;

            if (node.weaponOwner.isEnemy && muzzleFlash.muzzleFlashPrefabEnemy != null)
            {
                _muzzleFlashPrefab = muzzleFlash.muzzleFlashPrefabEnemy;
                flash = ObjectPool.Use(_muzzleFlashPrefab.name, _muzzleFlashFunc);
            }
            else if (muzzleFlash.muzzleFlashPrefab != null)
            {
                _muzzleFlashPrefab = muzzleFlash.muzzleFlashPrefab;
                flash = ObjectPool.Use(_muzzleFlashPrefab.name, _muzzleFlashFunc);
            }

            if (flash == null)
            {
                Utility.Console.LogError(StringResolver.ResolveString(1518502857));
                return;
            }

            // The flash position comes from the location selected by activeMuzzleFlash.
            AttachMuzzleFlash(muzzleFlash.muzzleFlashLocations[muzzleFlash.activeMuzzleFlash], verticalTransform, flash);
        }
    }

    /// <summary>
    /// Parents the flash to the vertical rotation transform and resets its local rotation and
    /// scale, so it turns with the weapon, then moves it to the muzzle location in world space.
    /// </summary>
    void AttachMuzzleFlash(Transform location, Transform parent, GameObject flash)
    {
        if (location != null && flash != null)
        {
            flash.SetActive(true);

            Transform flashTransform = flash.transform;
            flashTransform.parent = parent;
            flashTransform.localPosition = Vector3.zero;
            flashTransform.localRotation = Quaternion.identity;
            flashTransform.localScale = Vector3.one;
            flashTransform.position = location.position;
        }
    }

    /// <summary>
    /// Applies an impulse along the vertical transform's forward direction scaled by recoilForce,
    /// at the cube position; nothing happens without a rigidbody.
    /// </summary>
    void ApplyRecoil(ShootingAfterEffectsNode node)
    {
        Rigidbody rb = node.rigidBodyComponent.rb;

        if (rb != null)
            rb.AddForceAtPosition(node.weaponRotationTransforms.verticalTransform.forward * node.recoilForceComponent.recoilForce,
                node.cubePositionComponent.position, ForceMode.Impulse);
    }

    /// <summary>
    /// Clamps duration to 0..10.1 and magnitude to 0..15, so a duration of 12 becomes 10.1 and a
    /// magnitude of -3 becomes 0. Skipped when no shake is set or shaking is disabled.
    /// </summary>
    void ShakeCamera(ICameraShakeComponent camShake)
    {
        if (camShake.cameraShake != null && camShake.camShakeEnabled)
        {
            float duration = Mathf.Clamp(camShake.cameraShakeDuration, 0f, 10.1f);
            float magnitude = Mathf.Clamp(camShake.cameraShakeMagnitude, 0f, 15f);

            camShake.cameraShake.StartShake(duration, magnitude);
        }
    }
}
