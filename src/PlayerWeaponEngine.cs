/*
 * Controls whether the local player's machine is shown or hidden, and mirrors other players'
 * hidden state. The id of the locally owned machine is remembered. Each of its weapon firings
 * toggles visibility, while observer firings, volume changes and cube damage involving the player
 * force it visible. Showing or hiding sends a network broadcast and swaps renderer shaders through
 * ShaderCache, using callbacks that copy the weapon ammo's own or other material. It also switches
 * the weapon prefab pair, sets physics volume and mute, and records the state on machineData.
 * Callbacks about other players change only shaders, prefabs and the flag. Observers added in the
 * constructor are removed on framework destruction.
 */
using Svelto.ES;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Simulation;
using System;
using UnityEngine;

sealed class PlayerWeaponEngine : INodeEngine<INode>, IDependencyInjectable, IWaitForFrameworkDestruction, INodesEngine, IQueryableNodeEngine
{
    public IEngineNodeDB nodesDB { set { _nodesDB = value; } }

    /// <summary>
    /// The constructor subscribes to three observers; OnFrameworkDestroyed is the matching place
    /// that unsubscribes them.
    /// </summary>
    public PlayerWeaponEngine(TargetDestroyedObservable targetDestroyedObservable, IntObserver intObserver, WeaponFiredObserver weaponFiredObserver)
    {
        _targetDestroyedObservable = targetDestroyedObservable;
        _intObserver = intObserver;
        _weaponFiredObserver = weaponFiredObserver;

        weaponFiredObserver.AddAction(OnWeaponFired);
        targetDestroyedObservable.AddAction(OnWeaponShown);
        intObserver.AddAction(OnWeaponHidden);

        // Copies the shader and properties of the ammo's own material from the first weapon on the
        // given machine; if the machine has no weapon, the material is left unchanged.
        _applyOwnMaterial = (material, machineId) =>
        {
            var weaponNodes = _nodesDB.QueryNodes<WeaponNode5>();

            for ( int i = 0; i < weaponNodes.Count; i++ )
            {
                var weaponNode = weaponNodes[i];

                if ( weaponNode.Owner.machineId == machineId )
                {
                    var sourceMaterial = weaponNode.Ammo.GetOwnMaterial();
                    material.shader = sourceMaterial.shader;
                    CopyMaterialProperties(material, sourceMaterial);
                    return;
                }
            }
        };

        // The method group is stored once, so every ApplyShader call passes the same delegate
        // instance.
        _applyOtherMaterial = ApplyOtherMaterial;
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        // The cube-damage subscription waits for injection because Ticker is an injected property
        // and is not yet set in the constructor.
        Ticker.AddListener(OnCubeDamaged);
    }

    Type[] INodesEngine.AcceptedNodes()
    {
        return new[]
        {
            typeof (MachineNode),
            typeof (WeaponNode5),
        };
    }

    void INodeEngine<INode>.Add(INode node)
    {
        if ( node is MachineNode )
        {
            var machineNode = node as MachineNode;

            // The owning player is resolved from the machine id, and PlayerService decides whether
            // that player is the local one.
            var playerId = TargetResolver.GetParent(TargetType.Player, machineNode.ID);

            machineNode.ownerComponent.ownedByMe = PlayerService.IsPlayer(TargetType.Player, playerId);
            // Every machine, local or not, starts out visible.
            machineNode.machineData.SetVisible(true);

            if ( machineNode.ownerComponent.ownedByMe == false )
            {
                // Machines of other players get no volume subscription and never overwrite
                // _machineNodeId.
                return;
            }

            machineNode.physicsComponent.OnVolumeChanged().subscribers += PhysicsChanged;

            // Only one local machine id is kept; a later local machine replaces it.
            _machineNodeId = machineNode.ID;
        }
        else if ( node is WeaponNode5 )
        {
            var weaponNode = node as WeaponNode5;

            // Only weapons owned by the local player toggle visibility when they fire.
            if ( weaponNode.Owner.weaponOwnedByMe == false )
            {
                return;
            }

            weaponNode.Trigger.GetFiredEvent().subscribers += BroadcastWeaponFiring;
        }
    }

    void INodeEngine<INode>.Remove(INode node)
    {
        if ( node is MachineNode )
        {
            var machineNode = node as MachineNode;

            // Mirrors Add: only local machines were subscribed, so only they are unsubscribed.
            if ( machineNode.ownerComponent.ownedByMe == false )
            {
                return;
            }

            machineNode.physicsComponent.OnVolumeChanged().subscribers -= PhysicsChanged;
        }
        else if ( node is WeaponNode5 )
        {
            var weaponNode = node as WeaponNode5;

            if ( weaponNode.Owner.weaponOwnedByMe == false )
            {
                return;
            }

            weaponNode.Trigger.GetFiredEvent().subscribers -= BroadcastWeaponFiring;
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Undoes the cube-damage subscription from injection and the three observer subscriptions
        // from the constructor.
        Ticker.RemoveListener(OnCubeDamaged);
        _weaponFiredObserver.RemoveAction(OnWeaponFired);
        _targetDestroyedObservable.RemoveAction(OnWeaponShown);
        _intObserver.RemoveAction(OnWeaponHidden);
    }

    [Inject]
    internal ITargetRegistry PlayerService { private get; set; }

    [Inject]
    internal ParentChildIndex TargetResolver { private get; set; }

    [Inject]
    internal CubeDamageEvents Ticker { private get; set; }

    [Inject]
    internal NetworkEventSender NetworkDispatcher { private get; set; }

    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    [Inject]
    internal ShaderRegistry ShaderCache { private get; set; }

    /// <summary>
    /// Any volume change on the local machine forces it visible.
    /// </summary>
    void PhysicsChanged(IVolumeControl2 component, int id)
    {
        MakeVisible();
    }

    /// <summary>
    /// Acts only while the local machine exists, and reveals it when the local player is either the
    /// shooter or the target of the damage.
    /// </summary>
    void OnCubeDamaged(int shooterId, int targetId)
    {
        MachineNode machineNode;

        if ( _nodesDB.QueryNode(_machineNodeId, out machineNode) )
        {
            var playerId = TargetResolver.GetParent(TargetType.Player, _machineNodeId);

            if ( shooterId == playerId || targetId == playerId )
            {
                MakeVisible();
            }
        }
    }

    /// <summary>
    /// Any observed weapon firing reveals the local machine; the float argument is ignored.
    /// </summary>
    void OnWeaponFired(ref float _)
    {
        MakeVisible();
    }

    /// <summary>
    /// Passes false, so the given player's machine gets the other-material shader and its weapon
    /// prefabs are switched to the hidden pair.
    /// </summary>
    public void OnWeaponShown(ref int playerId)
    {
        SetWeaponVisibility(playerId, false);
    }

    public void OnWeaponHidden(ref int playerId)
    {
        SetWeaponVisibility(playerId, true);
    }

    /// <summary>
    /// Maps the player id to a machine id and returns when no machine node exists for it. Unlike
    /// SetVisibility, it sends no broadcast and leaves physics volume and mute untouched.
    /// </summary>
    void SetWeaponVisibility(int playerId, bool visible)
    {
        var machineId = TargetResolver.GetValue(TargetType.Player, playerId);

        MachineNode machineNode;

        if ( _nodesDB.QueryNode(machineId, out machineNode) == false )
        {
            return;
        }

        if ( visible )
        {
            ShaderCache.RestoreShader(machineNode.viewComponent.GetCachedRenderers(), machineId);
        }
        else
        {
            ShaderCache.ApplyShader(machineNode.viewComponent.GetRenderers(), machineId, _applyOtherMaterial);
        }

        machineNode.machineData.SetVisible(visible);

        var weaponNodes = _nodesDB.QueryNodes<WeaponNode5>();

        for ( int i = 0; i < weaponNodes.Count; i++ )
        {
            var weaponNode = weaponNodes[i];

            if ( weaponNode.Owner.machineId == machineId )
            {
                var status = weaponNode.Status;
                // The primary prefab is active while hidden and the alternate while visible;
                // because of the break, only the first weapon found on the machine is switched.
                status.GetPrefab().SetActive(!visible);
                status.GetAlternatePrefab().SetActive(visible);
                break;
            }
        }
    }

    /// <summary>
    /// Acts only while the machine is hidden, so repeated triggers neither broadcast again nor
    /// dispatch again.
    /// </summary>
    void MakeVisible()
    {
        MachineNode machineNode;

        if ( _nodesDB.QueryNode(_machineNodeId, out machineNode) && machineNode.machineData.IsVisible() == false )
        {
            BecomeVisible(machineNode);
            // The dispatch comes after BecomeVisible, so listeners already see the visible flag.
            machineNode.machineData.VisibilityChanged().Dispatch(ref _machineNodeId);
        }
    }

    /// <summary>
    /// Toggles on each firing by the local player's weapon: visible becomes hidden, and hidden
    /// becomes visible. Only the reveal dispatches VisibilityChanged.
    /// </summary>
    void BroadcastWeaponFiring(WeaponComponent evt, int machineId)
    {
        MachineNode machineNode;

        if ( _nodesDB.QueryNode(machineId, out machineNode) == false )
        {
            return;
        }

        if ( machineNode.machineData.IsVisible() )
        {
            BecomeInvisible(machineNode);
        }
        else
        {
            BecomeVisible(machineNode);
            machineNode.machineData.VisibilityChanged().Dispatch(ref machineId);
        }
    }

    void BecomeInvisible(MachineNode machineNode)
    {
        SetVisibility(machineNode, false);
    }

    void BecomeVisible(MachineNode machineNode)
    {
        SetVisibility(machineNode, true);
    }

    /// <summary>
    /// The shader swap and the weapon lookup use _machineNodeId, while the flag, volume and mute
    /// are set on the node passed in.
    /// </summary>
    void SetVisibility(MachineNode machineNode, bool visible)
    {
        // The player id is refreshed on the reused message before sending, so each broadcast
        // carries the current local player id.
        _weaponSelection.SetPlayerId(PlayerService.GetPlayerId());

        if ( visible == false )
        {
            NetworkDispatcher.SendEvent(NetworkEvents.NetworkEvent.BroadcastInvisible, _weaponSelection);
            ShaderCache.ApplyShader(machineNode.viewComponent.GetRenderers(), _machineNodeId, _applyOwnMaterial);
        }
        else
        {
            NetworkDispatcher.SendEvent(NetworkEvents.NetworkEvent.BroadcastVisible, _weaponSelection);
            ShaderCache.RestoreShader(machineNode.viewComponent.GetCachedRenderers(), _machineNodeId);
        }

        // fireCost stays 0 when the machine has no weapon; otherwise it comes from the first
        // matching weapon.
        var fireCost = 0f;
        var weaponNodes = _nodesDB.QueryNodes<WeaponNode5>();

        for ( int i = 0; i < weaponNodes.Count; i++ )
        {
            var weaponNode = weaponNodes[i];

            if ( weaponNode.Owner.machineId == _machineNodeId )
            {
                var status = weaponNode.Status;
                status.GetPrefab().SetActive(!visible);
                status.GetAlternatePrefab().SetActive(visible);
                fireCost = weaponNode.FireCost.weaponFireCost;
                break;
            }
        }

        // The negated value goes into a local because Dispatch takes it by ref.
        var hidden = !visible;
        // The volume is set to the weapon's fire cost in both the hidden and the visible state.
        machineNode.physicsComponent.SetVolume(fireCost);
        machineNode.physicsComponent.OnMuteChanged().Dispatch(ref hidden);
        machineNode.machineData.SetVisible(visible);
    }

    /// <summary>
    /// The same lookup as _applyOwnMaterial, but it copies the ammo's other material; it is used
    /// when hiding other players' machines.
    /// </summary>
    void ApplyOtherMaterial(Material material, int machineId)
    {
        var weaponNodes = _nodesDB.QueryNodes<WeaponNode5>();

        for ( int i = 0; i < weaponNodes.Count; i++ )
        {
            var weaponNode = weaponNodes[i];

            if ( weaponNode.Owner.machineId == machineId )
            {
                var sourceMaterial = weaponNode.Ammo.GetOtherMaterial();
                material.shader = sourceMaterial.shader;
                CopyMaterialProperties(material, sourceMaterial);
                return;
            }
        }
    }

    /// <summary>
    /// Copies a fixed set of properties — two textures, six floats and one colour, looked up by
    /// resolved names — so that the material keeps the source's look under the new shader.
    /// </summary>
    static void CopyMaterialProperties(Material target, Material source)
    {
        target.SetTexture(StringResolver.ResolveString(1518506643), source.GetTexture(StringResolver.ResolveString(1518506643)));
        target.SetTexture(StringResolver.ResolveString(1518506633), source.GetTexture(StringResolver.ResolveString(1518506633)));
        target.SetFloat(StringResolver.ResolveString(1518509433), source.GetFloat(StringResolver.ResolveString(1518509433)));
        target.SetFloat(StringResolver.ResolveString(1518506617), source.GetFloat(StringResolver.ResolveString(1518506617)));
        target.SetFloat(StringResolver.ResolveString(1518506579), source.GetFloat(StringResolver.ResolveString(1518506579)));
        target.SetFloat(StringResolver.ResolveString(1518506569), source.GetFloat(StringResolver.ResolveString(1518506569)));
        target.SetFloat(StringResolver.ResolveString(1518506529), source.GetFloat(StringResolver.ResolveString(1518506529)));
        target.SetFloat(StringResolver.ResolveString(1518506521), source.GetFloat(StringResolver.ResolveString(1518506521)));
        target.SetColor(StringResolver.ResolveString(1518506993), source.GetColor(StringResolver.ResolveString(1518506993)));
    }

    int _machineNodeId;
    /// <summary>
    /// A single message object reused for every broadcast, with its player id overwritten each
    /// time.
    /// </summary>
    IWeaponSelection _weaponSelection = new IWeaponSelection();
    Action<Material, int> _applyOwnMaterial;
    Action<Material, int> _applyOtherMaterial;

    IEngineNodeDB _nodesDB;
    readonly TargetDestroyedObservable _targetDestroyedObservable;
    readonly IntObserver _intObserver;
    readonly WeaponFiredObserver _weaponFiredObserver;
}
