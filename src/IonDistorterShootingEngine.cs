/*
 * Keeps every added IonDistorterShootingNode in a map by node ID and listens to its
 * projectile-creation event until the node is removed. When the event fires for a player id found
 * in the map, it spawns the projectile from the muzzle, restarts the firing animation and
 * dispatches four after-effects. For the local player's weapon it also reports the fire cost.
 * Nodes are looked up by the player id the event passes, so a node's ID must equal that player id.
 */
using Simulation;
using Svelto.ES;
using Svelto.IoC;

internal sealed class IonDistorterShootingEngine : INodeEngine<INode>, IEngine, INodesEngine
{
    #region INodesEngine

    System.Type[] INodesEngine.AcceptedNodes()
    {
        return new[] { typeof(IonDistorterShootingNode) };
    }

    void INodeEngine<INode>.Add(INode obj)
    {
        var node = obj as IonDistorterShootingNode;
        node.projectileCreationComponent.createProjectile.subscribers += OnCreateProjectileHandler;
        // Dictionary.Add throws if a node with the same ID is already registered.
        shootingNodes.Add(node.ID, node);
    }

    void INodeEngine<INode>.Remove(INode obj)
    {
        var node = obj as IonDistorterShootingNode;
        node.projectileCreationComponent.createProjectile.subscribers -= OnCreateProjectileHandler;
        shootingNodes.Remove(node.ID);
    }

    #endregion INodesEngine

    [Inject]
    internal IProjectileSpawner MuzzleEffects
    {
        get { return m_MuzzleEffects; }
        private set { m_MuzzleEffects = value; }
    }

    public IonDistorterShootingEngine(WeaponFiredObservable onIonDistorterFired)
    {
        this.onIonDistorterFired = onIonDistorterFired;
    }

    void OnCreateProjectileHandler(IProjectileCreationComponent creationComp, int playerID)
    {
        IonDistorterShootingNode node;
        // Events for players with no registered node are ignored.
        if (shootingNodes.TryGetValue(playerID, out node))
        {
            UnityEngine.Vector3 muzzlePos = WeaponAim.GetMuzzlePosition(node.muzzleFlashComponent);
            UnityEngine.Vector3 muzzleDir = node.weaponRotationTransforms.verticalTransform.forward;
            // Let the projectile service determine the actual spawning point and projectile trajectory.
            MuzzleEffects.SpawnIonDistorterProjectile(node, ref muzzlePos, ref muzzleDir);

            // Layer -1 and normalized time 0 restart the clip from its first frame, even if it is
            // already playing.
            node.animationComponent.animator.Play(StringResolver.ResolveString(1518508434), -1, 0.0f);

            node.afterEffectsComponent.applyRecoil.Dispatch(ref playerID);
            node.afterEffectsComponent.applyCamShake.Dispatch(ref playerID);
            node.afterEffectsComponent.playMuzzleFlash.Dispatch(ref playerID);
            node.afterEffectsComponent.playFiringSound.Dispatch(ref playerID);

            if (node.weaponOwner.weaponOwnedByMe)
            {
                float weaponCost = node.weaponFireCostComponent.weaponFireCost;
                onIonDistorterFired.Dispatch(ref weaponCost);
            }
        }
    }
    readonly System.Collections.Generic.Dictionary<int, IonDistorterShootingNode> shootingNodes = new System.Collections.Generic.Dictionary<int, IonDistorterShootingNode>();

    private readonly WeaponFiredObservable onIonDistorterFired;

    private IProjectileSpawner m_MuzzleEffects;
}
