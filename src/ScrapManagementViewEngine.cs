/// <summary>
/// Ends a pending respawn for the local player after a delay, and sends the spawn-point request at
/// login. After injection it subscribes DisassembleScrapsInMachineOnWorldRestored to
/// respawn-scheduled events. It also builds the FreeRespawnPointNotifier command, which SendLogin
/// later fills with a SpawnPointRequest and executes. When an event names the local player, a task
/// runs OnWorldRestored, which adds up frame time until the delay has passed and then cancels the
/// pending respawn for that player. The running task is kept in respawnTask so that
/// OnFrameworkDestroyed can unsubscribe and stop it.
/// </summary>
internal sealed class RespawnPlayerController : IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction {
    private FreeRespawnPointNotifier disassembleScrapsInMachineCommand;
    private Svelto.Tasks.ITaskRoutine respawnTask;
    private CubeEventsRegistry mWarehouseContextHolder;
    private MachineRegistry mMachinesBehaviourDic;
    private ITargetRegistry mEffortKeeper;
    private CommandBuilder mScriptingService;
    public RespawnPlayerController() {
    }
    void IDependencyInjectable.OnDependenciesInjected() {
        // The injected properties must already be set when this runs, since both the event
        // registry and the command builder are used here.
        mWarehouseContextHolder.AddRespawnScheduledListener(new System.Action<int, int>(DisassembleScrapsInMachineOnWorldRestored));
        disassembleScrapsInMachineCommand = mScriptingService.Build<FreeRespawnPointNotifier>();
    }
    [Svelto.IoC.Inject]
    internal CubeEventsRegistry GameEvents {
        private get {
            return mWarehouseContextHolder;
        }
        set {
            mWarehouseContextHolder = value;
        }
    }
    [Svelto.IoC.Inject]
    internal MachineRegistry MachineRegistry {
        private get {
            return mMachinesBehaviourDic;
        }
        set {
            mMachinesBehaviourDic = value;
        }
    }
    [Svelto.IoC.Inject]
    internal ITargetRegistry PlayerRegistry {
        private get {
            return mEffortKeeper;
        }
        set {
            mEffortKeeper = value;
        }
    }
    [Svelto.IoC.Inject]
    internal CommandBuilder EntityFactory {
        private get {
            return mScriptingService;
        }
        set {
            mScriptingService = value;
        }
    }
    public void OnFrameworkDestroyed() {
        // Passes a delegate built from the same method and instance as the one added at injection;
        // delegates compare equal on method and target.
        mWarehouseContextHolder.RemoveRespawnScheduledListener(new System.Action<int, int>(DisassembleScrapsInMachineOnWorldRestored));
        // respawnTask stays null if no local respawn was ever scheduled, hence the check.
        if (respawnTask != null) {
            respawnTask.Stop();
        }
    }
    public void SendLogin() {
        // The request carries the signed-in user's name. Inject must come before Execute so that
        // the command runs with this request.
        string userName = Authentication.User.Instance().Username;
        SpawnPointRequest request = new SpawnPointRequest(userName);
        disassembleScrapsInMachineCommand.Inject(request);
        disassembleScrapsInMachineCommand.Execute();
    }
    private void DisassembleScrapsInMachineOnWorldRestored(int playerId, int delay) {
        // Events for other players are ignored; only the local player starts a countdown.
        if (mEffortKeeper.IsLocalPlayer(TargetType.Player, playerId)) {
            // Each qualifying event allocates a new task and overwrites respawnTask, so only the
            // latest task can be stopped on destruction.
            respawnTask = TaskRunner.Instance.AllocateNewTask().Start(OnWorldRestored(playerId, delay), true);
        }
    }
    private System.Collections.IEnumerator OnWorldRestored(int playerId, int delay) {
        float elapsed = 0f;
        // delay is compared against summed frame time, so it counts seconds. For example, delay 3
        // at 60 fps ends after about 180 frames, yielding once per frame. A delay of 0 or less
        // skips the loop and cancels at once.
        while (elapsed < delay) {
            elapsed = elapsed + UnityEngine.Time.deltaTime;
            yield return null;
        }
        mWarehouseContextHolder.CancelPendingRespawn(playerId);
    }
}
/// <summary>
/// Tells the base factory which concrete class to create for each requested type:
/// StringServiceRequest for the string service request, and ConnectionStatusRequest for the
/// maintenance-mode check.
/// </summary>
internal sealed class GameServiceRequestFactory : Svelto.ServiceLayer.ServiceRequestFactory, IQuestLog, Svelto.ServiceLayer.IServiceRequestFactory {
    public GameServiceRequestFactory() {
        AddRelation<IStringServiceRequest, StringServiceRequest>();
        AddRelation<MaintenanceModeCheckRequest, ConnectionStatusRequest>();
    }
}
internal static class CubeFaceExtensions {
    public static int GetSixValue() {
        return 6;
    }
    public static int GetSevenValue() {
        return 7;
    }
    /// <summary>
    /// Maps each of the six named faces to the face across the cube, so Front gives Back and Left
    /// gives Right; any other value, Other included, maps to Other.
    /// </summary>
    public static CubeFace Opposite(this CubeFace face) {
        switch (face) {
            case CubeFace.Up: {
                return CubeFace.Down;
            }
            case CubeFace.Down: {
                return CubeFace.Up;
            }
            case CubeFace.Front: {
                return CubeFace.Back;
            }
            case CubeFace.Back: {
                return CubeFace.Front;
            }
            case CubeFace.Right: {
                return CubeFace.Left;
            }
            case CubeFace.Left: {
                return CubeFace.Right;
            }
            default: {
                return CubeFace.Other;
            }
        }
    }
}
/// <summary>
/// Two-level lookup from target type, then id, to the BadgeEventSource registered for it; the outer
/// dictionary compares its keys with TargetTypeComparer.
/// </summary>
internal sealed class MachineRegistry {
    private System.Collections.Generic.Dictionary<TargetType, System.Collections.Generic.Dictionary<int, BadgeEventSource>> machinesByType = new System.Collections.Generic.Dictionary<TargetType, System.Collections.Generic.Dictionary<int, BadgeEventSource>>(new TargetTypeComparer());
    public MachineRegistry() {
    }
    /// <summary>
    /// Creates the inner dictionary the first time a type is used. Registering an existing id again
    /// replaces its source rather than throwing.
    /// </summary>
    public void Register(TargetType aType, int anId, BadgeEventSource aSource) {
        if (!machinesByType.ContainsKey(aType)) {
            machinesByType[aType] = new System.Collections.Generic.Dictionary<int, BadgeEventSource>();
        }
        machinesByType[aType][anId] = aSource;
    }
    /// <summary>
    /// Indexes the outer dictionary directly, so the type must have been registered before or
    /// KeyNotFoundException is thrown; an unknown id under a known type is a no-op.
    /// </summary>
    public void Unregister(TargetType aType, int anId) {
        machinesByType[aType].Remove(anId);
    }
    /// <summary>
    /// Throws KeyNotFoundException if either the type or the id is absent; callers that cannot be
    /// sure of both should check Contains first.
    /// </summary>
    public BadgeEventSource Get(TargetType aType, int anId) {
        return machinesByType[aType][anId];
    }
    /// <summary>
    /// Checks both levels without throwing. Returns false when the type has no inner dictionary or
    /// the id is missing from it.
    /// </summary>
    public bool Contains(TargetType aType, int anId) {
        System.Collections.Generic.Dictionary<int, BadgeEventSource> machines;
        return machinesByType.TryGetValue(aType, out machines) && machines.ContainsKey(anId);
    }
}
/// <summary>
/// Command run on a weapon hit against a fusion tower. Inject stores the hit message, and Execute
/// forwards it to the hit-recording, ray-hit and shot-firing services in that order.
/// </summary>
internal sealed class FusionTowerCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand {
    private WeaponHitMessage adisMsg;
    private CommandContext mFusionNodeAppearanceChanger;
    private HitDispatcher mFusionTowerManager;
    private TowerNetworkService mTargetSpawner;
    private ParentChildIndex mContructionEngine;
    public FusionTowerCommand() {
    }
    [Svelto.IoC.Inject]
    public CommandContext MachineService {
        private get {
            return mFusionNodeAppearanceChanger;
        }
        set {
            mFusionNodeAppearanceChanger = value;
        }
    }
    [Svelto.IoC.Inject]
    public HitDispatcher FusionService {
        private get {
            return mFusionTowerManager;
        }
        set {
            mFusionTowerManager = value;
        }
    }
    [Svelto.IoC.Inject]
    public TowerNetworkService ItemService {
        private get {
            return mTargetSpawner;
        }
        set {
            mTargetSpawner = value;
        }
    }
    [Svelto.IoC.Inject]
    public ParentChildIndex PlayerQuery {
        private get {
            return mContructionEngine;
        }
        set {
            mContructionEngine = value;
        }
    }
    /// <summary>
    /// Any argument that is not a WeaponHitMessage leaves adisMsg null. Returning this lets callers
    /// chain Inject(...).Execute().
    /// </summary>
    public Svelto.Command.ICommand Inject(object data) {
        adisMsg = data as WeaponHitMessage;
        return this;
    }
    public void Execute() {
        // Only shots from a machine with a Player parent in ParentChildIndex go on; all others
        // return before any service is called.
        if (!mContructionEngine.HasParent(TargetType.Player, adisMsg.firingMachineId)) {
            return;
        }
        // The hit is recorded before effects are applied. FireShot uses only the first ray hit, so
        // rayHits must hold at least one entry.
        mTargetSpawner.RecordShotHit(adisMsg, TargetType.FusionTower);
        mFusionNodeAppearanceChanger.acen(adisMsg.rayHits, adisMsg.firingMachineId, adisMsg.GetHitTime(), TargetType.FusionTower);
        mFusionTowerManager.FireShot(TargetType.FusionTower, adisMsg.rayHits[0], false, adisMsg.firingWeaponDescriptor, adisMsg.firingMachineId, adisMsg.impactPosition, adisMsg.impactDirection);
    }
}
/// <summary>
/// Overrides DispatchSpawnData to pass the id and spawn data on under the FreeRespawnPoint network
/// event.
/// </summary>
internal sealed class FreeRespawnPointNotifier : zq {
    public FreeRespawnPointNotifier() : base() {
    }
    protected override void DispatchSpawnData(int id, MechSpawnData command) {
        alaq.OnPlayerIndexChanged(NetworkEvents.NetworkEvent.FreeRespawnPoint, id, command);
    }
}
internal sealed class EmptyMarker {
    public EmptyMarker() {
    }
}
internal sealed class WorldSwitchHandler : BuildModeService, IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction {
    public WorldSwitchHandler() : base() {
    }
    /// <summary>
    /// worldSwitcher is assigned before the listeners are added, because OnEffortCreated calls it
    /// as soon as a group change arrives.
    /// </summary>
    void IDependencyInjectable.OnDependenciesInjected() {
        worldSwitcher = adtp();
        amya.OnWorldIsSwitching.Add(adto());
        amyc.AddGroupChangedListener(new System.Action<int, Svelto.DataStructures.FasterList<InventoryItem>, bool>(OnEffortCreated));
        amyj.AddSpawnedListener(new System.Action<CubeChangedData>(OnScrapsDestroyed));
    }
    /// <summary>
    /// Clears worldSwitcher and removes the group-changed and spawned listeners, each through a
    /// delegate of the same method and instance.
    /// </summary>
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        worldSwitcher = null;
        amyc.RemoveGroupChangedListener(new System.Action<int, Svelto.DataStructures.FasterList<InventoryItem>, bool>(OnEffortCreated));
        amyj.RemoveSpawnedListener(new System.Action<CubeChangedData>(OnScrapsDestroyed));
    }
    private void OnScrapsDestroyed(CubeChangedData changedData) {
        // Only a spawn of the local player resets state through amyk.OnReset.
        if (amyf.IsLocalPlayer(TargetType.Player, changedData.playerTargetId)) {
            amyk.OnReset();
        }
    }
    private void OnEffortCreated(int ownerId, Svelto.DataStructures.FasterList<InventoryItem> items, bool IsEffortCreatedJoined) {
        // AccumulateCubeRating returns a count for this owner, and the command runs only when it
        // is positive. For example, 12 sends (ownerId, local id, 12, SelfFusion) and then
        // executes.
        uint savedCount = amyk.AccumulateCubeRating(ownerId, items);
        if (savedCount > 0u) {
            worldSwitcher.SetParameters(ownerId, amyf.GetLocalTargetId(), savedCount, ActivationKind.SelfFusion);
            worldSwitcher.Execute();
        }
        // The join flag sends the destroy-bonus request whether or not the count was positive.
        if (IsEffortCreatedJoined) {
            amyk.SendDestroyBonusRequest();
        }
    }
}
/// <summary>
/// Network packet for projectile damage on a machine. It holds the ids, hit position and normal,
/// item size, a time stamp and a list of per-cell contributions, all written and read in a fixed
/// binary layout.
/// </summary>
internal sealed class MachineDamagePacket : SerializableBase {
    public int targetMachineId;
    public int sourceMachineId;
    public int ownerId;
    public System.Collections.Generic.List<RayHitInfo> contributions;
    public TargetType targetType;
    public float elapsed;
    public ItemSize itemSize;
    public UnityEngine.Vector3 hitPosition;
    public UnityEngine.Vector3 hitNormal;
    public MachineDamagePacket(byte[] data) : base(data) {
    }
    public MachineDamagePacket() : base() {
    }
    /// <summary>
    /// Stores the list by reference, so later changes to aContributions show up in the packet until
    /// it is serialized.
    /// </summary>
    public void Initialize(int aTargetMachineId, int aSourceMachineId, int anOwnerId, System.Collections.Generic.List<RayHitInfo> aContributions, UnityEngine.Vector3 aPosition, UnityEngine.Vector3 aNormal, ItemSize itemSize, TargetType aType, float anElapsed) {
        targetMachineId = aTargetMachineId;
        sourceMachineId = aSourceMachineId;
        ownerId = anOwnerId;
        contributions = aContributions;
        hitNormal = aNormal;
        hitPosition = aPosition;
        this.itemSize = itemSize;
        targetType = aType;
        elapsed = anElapsed;
    }
    /// <summary>
    /// Moves the time stamp on by 0.001, so 2.5 becomes 2.501.
    /// </summary>
    public void AdvanceElapsed() {
        elapsed += 0.001f;
    }
    /// <summary>
    /// Layout: three ids as single bytes, itemSize as Int32, then hit position and normal as six
    /// compressed values, elapsed as a float and a ushort count. Each contribution then adds three
    /// cell coordinates, hitAmount as a ushort and the target type as a byte. Deserialize reads the
    /// same fields in the same order, so the two methods must change together.
    /// </summary>
    public override byte[] Serialize() {
        using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m)) {
                // The count is cast to ushort, so 65537 contributions are written as a count of 1,
                // and the loop then writes only one entry.
                ushort sourceIdLength = (ushort)(contributions.Count);
                // Ids are cut to one byte, so only 0 to 255 survive the round trip; 300, for
                // example, arrives as 44.
                writer.Write((byte)targetMachineId);
                writer.Write((byte)sourceMachineId);
                writer.Write((byte)ownerId);
                writer.Write((int)itemSize);
                writer.Write(DataCompressor.CompressFloat(hitPosition.x, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(hitPosition.y, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(hitPosition.z, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(hitNormal.x, DataCompressor.CompressionType.NormalRange));
                writer.Write(DataCompressor.CompressFloat(hitNormal.y, DataCompressor.CompressionType.NormalRange));
                writer.Write(DataCompressor.CompressFloat(hitNormal.z, DataCompressor.CompressionType.NormalRange));
                writer.Write(elapsed);
                writer.Write(sourceIdLength);
                for (int i = 0; i < sourceIdLength; i++) {
                    RayHitInfo aSourceInfo = contributions[i];
                    writer.Write(aSourceInfo.hitCell.x);
                    writer.Write(aSourceInfo.hitCell.y);
                    writer.Write(aSourceInfo.hitCell.z);
                    // hitAmount is narrowed to 16 bits, so values above 65535 wrap.
                    ushort anItemId = (ushort)(aSourceInfo.hitAmount);
                    writer.Write(anItemId);
                    // The packet's single targetType is repeated after every contribution.
                    writer.Write(System.Convert.ToByte((int)targetType));
                }
                return m.ToArray();
            }
        }
    }
    public override void Deserialize(byte[] array) {
        // A new list is allocated on each call, so any list handed out earlier is left unchanged.
        contributions = new System.Collections.Generic.List<RayHitInfo>();
        using (System.IO.MemoryStream m = new System.IO.MemoryStream(array)) {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(m)) {
                // Byte reads widen back to int, so ids come back in the range 0 to 255.
                targetMachineId = reader.ReadByte();
                sourceMachineId = reader.ReadByte();
                ownerId = reader.ReadByte();
                itemSize = (ItemSize)(reader.ReadInt32());
                // Each compressed value is read as Int16, so CompressFloat's result must be
                // written as exactly two bytes for the fields that follow to line up.
                hitPosition.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                hitPosition.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                hitPosition.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                hitNormal.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                hitNormal.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                hitNormal.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.NormalRange);
                elapsed = reader.ReadSingle();
                int length = reader.ReadUInt16();
                for (int i = 0; i < length; i++) {
                    RayHitInfo aSourceInfo;
                    aSourceInfo = new RayHitInfo();
                    // vin is not part of the stream; every contribution takes the packet's target
                    // machine id.
                    aSourceInfo.vin = targetMachineId;
                    // Cell coordinates are read as single bytes, so each must have been written as
                    // one byte.
                    aSourceInfo.hitCell.x = reader.ReadByte();
                    aSourceInfo.hitCell.y = reader.ReadByte();
                    aSourceInfo.hitCell.z = reader.ReadByte();
                    ushort anItemId = reader.ReadUInt16();
                    aSourceInfo.hitAmount = anItemId;
                    // targetType is overwritten by each entry. After the loop it holds the last
                    // entry's value, and it keeps its old value when the list is empty.
                    targetType = (TargetType)(System.Convert.ToInt32(reader.ReadByte()));
                    contributions.Add(aSourceInfo);
                }
            }
        }
    }
}
/// <summary>
/// Approximates a capsule collider by a world-aligned half-size and an offset from the machine
/// root. The collider is read as a CapsuleCollider.
/// </summary>
internal sealed class ColliderBounds : ColliderShape {
    private UnityEngine.Vector3 itemHalfSize;
    private UnityEngine.Vector3 itemRelativePos;
    public ColliderBounds(UnityEngine.Collider aCollider) : base() {
        UnityEngine.CapsuleCollider capsuleCollider = aCollider as UnityEngine.CapsuleCollider;
        UnityEngine.Transform tMachine = aCollider.GetComponent<UnityEngine.Transform>();
        UnityEngine.Vector3 relativePosition;
        float capsuleDiameter;
        UnityEngine.Transform machineTransform = GameObjectResolver.GetMachineRoot(tMachine);
        UnityEngine.Vector3 colBounds;
        UnityEngine.Vector3 scale = tMachine.lossyScale;
        capsuleDiameter = 2f * (capsuleCollider.radius);
        relativePosition = UnityEngine.Vector3.zero;
        colBounds = UnityEngine.Vector3.zero;
        for (int i = 0;
        i < 3;
        i++) {
            // Along the capsule axis the half-size is 0.75 of the larger of height and diameter;
            // across it, 0.95 of the diameter. For example, radius 0.5, height 3, direction 1 (Y)
            // and unit scale give (0.95, 2.25, 0.95).
            if (i == (capsuleCollider.direction)) {
                relativePosition[i] = (UnityEngine.Mathf.Max(capsuleCollider.height, capsuleDiameter) * 0.75F);
            }else {
                relativePosition[i] = (capsuleDiameter * 0.95F);
            }
            // Scale is applied per local axis before rotation.
            relativePosition[i] = relativePosition[i] * (scale[i]);
            // The center is the collider's position relative to the machine root plus its local
            // center scaled per axis; this offset is not rotated.
            colBounds[i] = (tMachine.position[i] - machineTransform.position[i] + capsuleCollider.center[i] * scale[i]);
        }
        // Rotation can give negative components, which the next loop makes positive so the result
        // can serve as a half-size.
        relativePosition = tMachine.rotation * relativePosition;
        for (int i = 0;
        i < 3;
        i++) {
            relativePosition[i] = UnityEngine.Mathf.Abs(relativePosition[i]);
        }
        SetHalfSize(relativePosition);
        SetAlignment(colBounds);
    }
    public UnityEngine.Vector3 Extents() {
        return itemHalfSize;
    }
    private void SetHalfSize(UnityEngine.Vector3 aHalfSize) {
        itemHalfSize = aHalfSize;
    }
    public UnityEngine.Vector3 Center() {
        return itemRelativePos;
    }
    private void SetAlignment(UnityEngine.Vector3 aRelative) {
        itemRelativePos = aRelative;
    }
}
/// <summary>
/// Base for Photon-backed requests. The constructor installs a shared alternative behaviour with a
/// resolved message, failed return codes become errors, and Execute queues the request instead of
/// sending it.
/// </summary>
internal abstract class DefaultAlternativeService<T0> : AnswerableRequest<T0> {
    private static System.Action alternativeAction;
    public DefaultAlternativeService(string name, string message, int cooldown) : base(name, message, cooldown) {
        Svelto.ServiceLayer.ServiceBehaviour behaviour = serviceBehaviour;
        // The static delegate is created once per closed generic type and reused by every later
        // instance of that type.
        if (((object)alternativeAction) == null) {
            alternativeAction = OnResponseReceived;
        }
        behaviour.SetAlternativeBehaviour(alternativeAction, StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518589281)));
    }
    protected override byte GetDefaultKind() {
        return 0;
    }
    protected override void HandleResponse(ExitGames.Client.Photon.OperationResponse response) {
        // Any non-zero return code counts as failure. The code is kept on serviceBehaviour,
        // OnRequestFailed receives the server's debug message, and the base handler is skipped.
        if (response.ReturnCode != 0) {
            serviceBehaviour.errorCode = response.ReturnCode;
            OnRequestFailed(new System.Exception(response.DebugMessage));
            return;
        }
        base.HandleResponse(response);
    }
    public override void Execute() {
        // Wraps this request in a RequestHandler and adds it to the CubeDataSingleton instance
        // rather than sending it here.
        CubeDataSingleton.GetInstance().AddEntry(new RequestHandler(this));
    }
    private static void OnResponseReceived() {
    }
}
/// <summary>
/// Turns nano projectile hits on allied machines into committed scrap. It subscribes to each
/// projectile's damage event and works out per-item damage through ITargetRegistry. The result goes
/// out in a MachineDamagePacket through PlaceItemCommand.
/// </summary>
internal sealed class NanoProjectileDamageEngine : Svelto.ES.SingleNodeEngine<Simulation.NanoProjectileNode>, IDependencyInjectable, Svelto.ES.IEngine, Svelto.ES.IQueryableNodeEngine {
    private PlaceItemCommand lightningHitByNanoProjectileCmd;
    private MachineRegistry mMachinesBehaviourDic;
    private TargetRigidbodyRegistry mMachinesBehaviour;
    private ITargetRegistry mEffortKeeper;
    private CommandBuilder mScriptingService;
    private ElapsedTimer mPowerBarBehaviour;
    private Svelto.ES.IEngineNodeDB mEntities;
    /// <summary>
    /// One packet is reused for every hit; Initialize fills it and the command consumes it within
    /// the same call.
    /// </summary>
    private MachineDamagePacket scrapCommitData = new MachineDamagePacket();
    public NanoProjectileDamageEngine() : base() {
    }
    void IDependencyInjectable.OnDependenciesInjected() {
        lightningHitByNanoProjectileCmd = mScriptingService.Build<PlaceItemCommand>();
    }
    [Svelto.IoC.Inject]
    public MachineRegistry MachineRegistry {
        get {
            return mMachinesBehaviourDic;
        }
        private set {
            mMachinesBehaviourDic = value;
        }
    }
    [Svelto.IoC.Inject]
    public TargetRigidbodyRegistry MachineLocator {
        get {
            return mMachinesBehaviour;
        }
        private set {
            mMachinesBehaviour = value;
        }
    }
    [Svelto.IoC.Inject]
    public ITargetRegistry ProjectileDamageService {
        get {
            return mEffortKeeper;
        }
        private set {
            mEffortKeeper = value;
        }
    }
    [Svelto.IoC.Inject]
    public CommandBuilder EntityFactory {
        get {
            return mScriptingService;
        }
        private set {
            mScriptingService = value;
        }
    }
    [Svelto.IoC.Inject]
    public ElapsedTimer ZoneRandom {
        get {
            return mPowerBarBehaviour;
        }
        private set {
            mPowerBarBehaviour = value;
        }
    }
    protected override void Add(Simulation.NanoProjectileNode obj) {
        // Add and Remove must pair, or a removed projectile would keep calling OnDamageApplied.
        obj.weaponDamageComponent.weaponDamage.subscribers += OnDamageApplied;
    }
    protected override void Remove(Simulation.NanoProjectileNode obj) {
        obj.weaponDamageComponent.weaponDamage.subscribers -= OnDamageApplied;
    }
    private void OnDamageApplied(Simulation.IWeaponDamageComponent damageComponent, int projectileId) {
        Simulation.NanoProjectileNode aProjectileNode;
        // The projectile may no longer be in the node DB. Only the first hit result is processed.
        if (GetEntities().QueryNode<Simulation.NanoProjectileNode>(projectileId, out aProjectileNode)) {
            HitProcessing(aProjectileNode, damageComponent.hitResults[0]);
        }
    }
    private void HitProcessing(Simulation.NanoProjectileNode aProjectileNode, HitResult aHitResult) {
        Simulation.IProjectileOwnerComponent aProjectileOwnerComponent = aProjectileNode.projectileOwnerComponent;
        TargetType aTargetType = aHitResult.targetType;
        UnityEngine.Rigidbody rigidBody;
        InventoryItem aPlayerItemId;
        bool isToCommit;
        // Non-machine targets, and machines without a rigidbody in the locator, are ignored.
        if (LayerClassifier.IsMachineTarget(aTargetType)) {
            rigidBody = mMachinesBehaviour.GetRigidbody(aTargetType, aHitResult.hitTargetMachineId);
            if (rigidBody != null) {
                aPlayerItemId = null;
                // Relies on the machine being in MachineRegistry, since Get throws for unknown
                // types or ids.
                BadgeEventSource aBehaviourClass = mMachinesBehaviourDic.Get(aTargetType, aHitResult.hitTargetMachineId);
                aPlayerItemId = ShotKeyFactory.GetItemAtCell(aHitResult.cellHit.Cell, aBehaviourClass);
                isToCommit = true;
                MachineNode aMachineNode;
                // A machine with no MachineNode counts as alive; one with a node commits only
                // while it is not destroyed.
                if (GetEntities().QueryNode<MachineNode>(aHitResult.hitTargetMachineId, out aMachineNode)) {
                    isToCommit = aMachineNode.machineData.IsNotDestroyed();
                }
                // Scrap is committed only for hits on allies, by projectiles whose owner reports
                // damage, and never on the shooter's own machine.
                if (aHitResult.hitAlly && isToCommit && aProjectileOwnerComponent.reportDamage && !aHitResult.hitSelf) {
                    System.Collections.Generic.List<RayHitInfo> sourceInfos = new System.Collections.Generic.List<RayHitInfo>();
                    TryCommitScrap(aHitResult, aProjectileNode.projectileDamageStats, aPlayerItemId, sourceInfos, aProjectileNode);
                    // sourceInfos is filled only when damage was merged; an empty list means no
                    // packet is sent.
                    if (sourceInfos != null && sourceInfos.Count > 0) {
                        // The hit point is stored relative to the world position of the first
                        // contributing cell, and the packet's target type is Player for every hit.
                        UnityEngine.Vector3 nodePosition = AimMath.GetNodeWorldPosition(sourceInfos[0].hitCell, rigidBody, aTargetType);
                        UnityEngine.Vector3 localPosition = aHitResult.hitPoint - nodePosition;
                        // elapsed takes the timer's current seconds and becomes the packet's time
                        // stamp.
                        scrapCommitData.Initialize(aHitResult.hitTargetMachineId, aProjectileOwnerComponent.machineId, aProjectileOwnerComponent.ownerId, sourceInfos, localPosition, aHitResult.normal, aProjectileNode.itemDescriptorComponent.itemDescriptor.itemSize, TargetType.Player, mPowerBarBehaviour.ElapsedSeconds());
                        lightningHitByNanoProjectileCmd.Inject(scrapCommitData);
                        lightningHitByNanoProjectileCmd.Execute();
                    }
                }
            }
        }
    }
    private void TryCommitScrap(HitResult aHitResult, Simulation.IProjectileDamageStatsComponent aDamageStatsComponent, InventoryItem aPlayerItemId, System.Collections.Generic.List<RayHitInfo> aSourceInfo, Simulation.NanoProjectileNode aNode) {
        // Only targets known to ITargetRegistry collect damage.
        bool isMachineSalvaged = mEffortKeeper.ContainsTarget(aHitResult.targetType, aHitResult.hitTargetMachineId);
        if (isMachineSalvaged) {
            System.Collections.Generic.Dictionary<InventoryItem, int> mergeSourceIdWithDamage = new System.Collections.Generic.Dictionary<InventoryItem, int>();
            // Damage is rounded up after both multipliers are applied; 10 × 1.25 × 1.1 = 13.75
            // becomes 14.
            mEffortKeeper.AddItemDamage(aHitResult.targetType, aHitResult.hitTargetMachineId, aPlayerItemId, UnityEngine.Mathf.CeilToInt(aDamageStatsComponent.damage * aDamageStatsComponent.overclockBoost * aDamageStatsComponent.damageBuff), ref mergeSourceIdWithDamage);
            // AddItemDamage fills mergeSourceIdWithDamage through ref, and effort is accumulated
            // only when it produced entries.
            if (mergeSourceIdWithDamage.Count > 0) {
                mEffortKeeper.AccumulateEffort(aHitResult.hitTargetMachineId, mergeSourceIdWithDamage, aSourceInfo);
            }
        }
    }
    private Svelto.ES.IEngineNodeDB GetEntities() {
        return mEntities;
    }
    /// <summary>
    /// Set by the entity framework; GetEntities returns null until then.
    /// </summary>
    public Svelto.ES.IEngineNodeDB nodesDB {
        set {
            mEntities = value;
        }
    }
}
internal sealed class UnityServerTimeClient : IServerTimeClient {
    public UnityServerTimeClient() : base() {
    }
    /// <summary>
    /// Returns Unity's time at the start of the current frame, in seconds since the game started;
    /// values assigned through the setter are not kept.
    /// </summary>
    public float Time {
        get {
            return UnityEngine.Time.time;
        }
        set {
        }
    }
}
internal sealed class EmptyHost {
    public EmptyHost() {
    }
}
/// <summary>
/// Builds a graph of tiles from pairwise connections, merges its edges into paths and hands the
/// result to a ColliderPool. All AddConnection calls must come before Build, which empties the edge
/// tree and drops the edge index.
/// </summary>
internal sealed class ConnectionGraphBuilder {
    private Svelto.DataStructures.LeftLeaningKeyedRedBlackTree<CubeTileEdge> mGraphNodes;
    private System.Collections.Generic.Dictionary<int, CubeSlot> mIdToGraphNode;
    private BoundsHolder mBounds;
    private System.Collections.Generic.Dictionary<long, CubeTileEdge> mEdges;
    private BuildSettings mcontinuityTracker;
    public ConnectionGraphBuilder(BuildSettings aContinuityTracker) {
        mGraphNodes = new Svelto.DataStructures.LeftLeaningKeyedRedBlackTree<CubeTileEdge>();
        mIdToGraphNode = new System.Collections.Generic.Dictionary<int, CubeSlot>();
        mEdges = new System.Collections.Generic.Dictionary<long, CubeTileEdge>();
        mcontinuityTracker = aContinuityTracker;
        mBounds = new BoundsHolder();
    }
    /// <summary>
    /// Gives the same key for either order of ids by putting the larger one in the high 32 bits;
    /// (3, 7) and (7, 3) both give 7 &lt;&lt; 32 | 3.
    /// </summary>
    private long EncodeNodeIds(int aAssetId, int anOtherAssetId) {
        long part1 = aAssetId;
        long part2 = anOtherAssetId;
        if (aAssetId < anOtherAssetId) {
            part1 = anOtherAssetId;
            part2 = aAssetId;
        }
        return (part1 << 32) | part2;
    }
    public void AddConnection(int axId, ViewState[] axDimensions, int ayId, ViewState[] ayDimensions) {
        long edgeId = EncodeNodeIds(axId, ayId);
        // A repeated pair is ignored, so each connection is stored once, whatever order its ids
        // arrive in.
        if (!mEdges.ContainsKey(edgeId)) {
            CubeTileEdge edge;
            CubeSlot xNode;
            // A node is created the first time its id is seen, and its bounds widen the shared
            // bounds. Dimensions passed for an id in later calls are not used.
            if (!mIdToGraphNode.TryGetValue(axId, out xNode)) {
                xNode = new CubeSlot(axDimensions);
                mBounds.Bounds.Encapsulate(xNode.GetBounds());
                mIdToGraphNode[axId] = xNode;
            }
            CubeSlot yNode;
            if (!mIdToGraphNode.TryGetValue(ayId, out yNode)) {
                yNode = new CubeSlot(ayDimensions);
                mBounds.Bounds.Encapsulate(yNode.GetBounds());
                mIdToGraphNode[ayId] = yNode;
            }
            // Every edge shares mBounds. It is stored in the edge index, the ordered tree and both
            // of its endpoints.
            edge = new CubeTileEdge(xNode, yNode, mBounds);
            mEdges[edgeId] = edge;
            mGraphNodes.Add(edge);
            xNode.AddEdge(edge);
            yNode.AddEdge(edge);
        }
    }
    private void BuildPathsBusyLoops(System.Collections.Generic.List<CubeTile> aSetOfPaths) {
        // With mEdges set to null, any AddConnection after this point fails.
        mEdges = null;
        while (mGraphNodes.Count > 0) {
            // Takes the smallest remaining edge and builds a MergedCubeTile from it, with
            // callbacks that put edges back into the tree or take them out. A tile whose edge list
            // ends up empty is kept as a path.
            CubeTileEdge adding = mGraphNodes.MinimumKey;
            mGraphNodes.Remove(adding);
            MergedCubeTile path = new MergedCubeTile(adding, new System.Action<CubeTileEdge>((CubeTileEdge n) => {
                mGraphNodes.Add(n);
                return;
            }), new System.Action<CubeTileEdge>(OnDisconnectGraphEdge));
            if (path.GetEdges().Count == 0) {
                aSetOfPaths.Add(path);
            }
        }
    }
    public ColliderPool Build() {
        System.Collections.Generic.List<CubeTile> mergeGraphPath = new System.Collections.Generic.List<CubeTile>();
        BuildPathsBusyLoops(mergeGraphPath);
        CubeTile singualrMergePath;
        // Only a single resulting path is passed on; zero or several paths give ColliderPool null.
        if (mergeGraphPath.Count == 1) {
            CubeTile aMergeGraphPath = mergeGraphPath[0];
            singualrMergePath = aMergeGraphPath;
        }else {
            singualrMergePath = null;
        }
        return new ColliderPool(singualrMergePath, mIdToGraphNode, mcontinuityTracker);
    }
    /// <summary>
    /// Removing an edge that is not in the tree is treated as an error and throws.
    /// </summary>
    private void OnDisconnectGraphEdge(CubeTileEdge anEdge) {
        if (!mGraphNodes.Remove(anEdge)) {
            throw new System.Exception(StringResolver.ResolveString(1518509531));
        }
    }
}
/// <summary>
/// Drives the local player's power bar. The maximum is the default value plus committed scrap mass,
/// weapon fire costs drain the bar and Tick refills it. SetPowerBarValue keeps the fill ratio and a
/// full-bar sound in step. The settings arrive through a service request made at injection.
/// </summary>
internal sealed class PowerBarEngine : Svelto.ES.INodeEngine<Svelto.ES.INode>, IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ES.IEngine, Svelto.ES.INodesEngine, Svelto.ES.IQueryableNodeEngine, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase {
    private Simulation.WeaponFiredObserver mWeaponFirewObserver;
    private Simulation.IPowerBarDataComponent mDataComponent;
    private float mRefillRatePerSecond;
    private float mDefaultPowerValue;
    private float mMaxPowerValue;
    /// <summary>
    /// Total scrap committed by the local player, as reported through the rating listener.
    /// </summary>
    private uint mTotalScrapMassCommitted;
    private FloatObserver mProgressiveIncrementObserver;
    private float mProgressiveRefillRate;
    private Svelto.ES.IEngineNodeDB mEntities;
    private Svelto.ServiceLayer.IServiceRequestFactory mRequestFactory;
    private CubeDamageEvents mTickableTimer;
    private CubeCpuTracker mEffortKeeper;
    private ITargetRegistry mPlayerRegistry;
    private static System.Action<Svelto.ServiceLayer.ServiceBehaviour> alternativeCallback;
    /// <summary>
    /// True while the full-bar sound is disarmed. It is armed when the fill drops to 0.6 or lower,
    /// and the sound plays once when the fill reaches 1.
    /// </summary>
    private bool shouldOpenUp = true;
    public PowerBarEngine(Simulation.WeaponFiredObserver weaponFiredObserver, FloatObserver progressiveIncrementObserver) : base() {
        mWeaponFirewObserver = weaponFiredObserver;
        mWeaponFirewObserver.AddAction(OnWeaponFired);
        mProgressiveIncrementObserver = progressiveIncrementObserver;
        mProgressiveIncrementObserver.AddAction(OnProgressiveIncrementChanged);
    }
    Svelto.ES.IEngineNodeDB Svelto.ES.IQueryableNodeEngine.nodesDB {
        set {
            mEntities = value;
        }
    }
    void IDependencyInjectable.OnDependenciesInjected() {
        mEffortKeeper.AddRatingListener(new System.Action<int, uint, bool>(OnEffortTotalCountChange));
        IPowerBarRequest getPowerBarDataRequest = mRequestFactory.Create<IPowerBarRequest>();
        // The static callback is created once and shared by all instances.
        if (alternativeCallback == null) {
            PowerBarEngine.alternativeCallback = new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(OnAlternative);
        }
        // The answer stores the refill rate and default value, then recomputes the maximum; on the
        // alternative path both stay at 0.
        getPowerBarDataRequest.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<PowerBarSettingsData>(delegate(PowerBarSettingsData settings) {
            mRefillRatePerSecond = settings.refillRatePerSecond;
            mDefaultPowerValue = settings.defaultPowerValue;
            RecalculateMaxPowerValue();
            return;
        }, PowerBarEngine.alternativeCallback));
        getPowerBarDataRequest.Execute();
        mTickableTimer.AddWorldConstructedListener(new System.Action(OnWorldConstructed));
        mTickableTimer.AddGroupChangedListener(new System.Action<int, Svelto.DataStructures.FasterList<InventoryItem>, bool>(OnLessonStarted));
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        mEffortKeeper.RemoveRatingListener(new System.Action<int, uint, bool>(OnEffortTotalCountChange));
        mWeaponFirewObserver.RemoveAction(OnWeaponFired);
        mProgressiveIncrementObserver.RemoveAction(OnProgressiveIncrementChanged);
        mTickableTimer.RemoveWorldConstructedListener(new System.Action(OnWorldConstructed));
        mTickableTimer.RemoveGroupChangedListener(new System.Action<int, Svelto.DataStructures.FasterList<InventoryItem>, bool>(OnLessonStarted));
    }
    [Svelto.IoC.Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory {
        private get {
            return mRequestFactory;
        }
        set {
            mRequestFactory = value;
        }
    }
    [Svelto.IoC.Inject]
    internal CubeDamageEvents GameEvents {
        private get {
            return mTickableTimer;
        }
        set {
            mTickableTimer = value;
        }
    }
    [Svelto.IoC.Inject]
    internal CubeCpuTracker DamageObservers {
        private get {
            return mEffortKeeper;
        }
        set {
            mEffortKeeper = value;
        }
    }
    [Svelto.IoC.Inject]
    internal ITargetRegistry PlayerRegistry {
        private get {
            return mPlayerRegistry;
        }
        set {
            mPlayerRegistry = value;
        }
    }
    public System.Type[] AcceptedNodes() {
        return new System.Type[]{typeof(Simulation.PowerBarNode), typeof(WeaponFireCostNode)};
    }
    /// <summary>
    /// A PowerBarNode becomes the bar this engine drives and is set to the current maximum. A
    /// WeaponFireCostNode has its weapon's fired event wired up so that its cost is deducted.
    /// </summary>
    public void Add(Svelto.ES.INode obj) {
        if (obj is Simulation.PowerBarNode) {
            mDataComponent = (obj as Simulation.PowerBarNode).powerBarDataComponent;
            SetPowerBarValue(mMaxPowerValue);
        }else if (obj is WeaponFireCostNode) {
            WeaponFireCostNode aFireCostNode = (obj as WeaponFireCostNode);
            aFireCostNode.weapon.GetFiredEvent().subscribers += OnWeaponHandleFired;
        }
    }
    public void Remove(Svelto.ES.INode obj) {
        if (obj is Simulation.PowerBarNode) {
            mDataComponent = null;
        }else if (obj is WeaponFireCostNode) {
            WeaponFireCostNode aFireCostNode = (obj as WeaponFireCostNode);
            aFireCostNode.weapon.GetFiredEvent().subscribers -= OnWeaponHandleFired;
        }
    }
    /// <summary>
    /// Only the local player's total changes the maximum.
    /// </summary>
    private void OnEffortTotalCountChange(int ownerId, uint totalAmount, bool IsJoined) {
        if (mPlayerRegistry.IsLocalPlayer(TargetType.Player, ownerId)) {
            mTotalScrapMassCommitted = totalAmount;
            RecalculateMaxPowerValue();
        }
    }
    private void OnLessonStarted(int aGroupId, Svelto.DataStructures.FasterList<InventoryItem> anItemList, bool isJoin) {
        // Joining a group refills the bar; other group changes leave it as it is.
        if (isJoin) {
            mDataComponent.powerValue = mMaxPowerValue;
            SetPowerBarValue(mDataComponent.powerValue);
        }
    }
    /// <summary>
    /// Every constructed world starts with a full bar.
    /// </summary>
    private void OnWorldConstructed() {
        mDataComponent.powerValue = mMaxPowerValue;
        SetPowerBarValue(mDataComponent.powerValue);
    }
    /// <summary>
    /// Refill happens only while progressiveIncrementActive, as a fraction of the maximum per
    /// second. With max 100, rates 0.1 + 0.05 and dt 0.2 it adds 3, capped at the maximum.
    /// </summary>
    public void Tick(float deltaSec) {
        if (mDataComponent != null) {
            float newValue = mDataComponent.powerValue;
            if (mDataComponent.progressiveIncrementActive) {
                newValue = System.Math.Min(newValue + mMaxPowerValue * (mRefillRatePerSecond + mProgressiveRefillRate) * deltaSec, mMaxPowerValue);
            }
            // Fire handlers change powerValue without touching fillAmount. Writing here when the
            // value changed, or when refill is inactive, brings fillAmount back in line each tick.
            if (mDataComponent.powerValue != newValue || !mDataComponent.progressiveIncrementActive) {
                SetPowerBarValue(newValue);
            }
        }
    }
    private void RecalculateMaxPowerValue() {
        // The maximum changes only once scrap is committed and both settings have arrived. For
        // example, default 50 plus 20 scrap gives 70, and the bar is set to it.
        if (mTotalScrapMassCommitted > 0 && mDefaultPowerValue > 0 && mRefillRatePerSecond > 0) {
            mMaxPowerValue = mDefaultPowerValue + (float)mTotalScrapMassCommitted;
            SetPowerBarValue(mMaxPowerValue);
        }
    }
    private void SetPowerBarValue(float powerBarValue) {
        mDataComponent.powerValue = powerBarValue;
        // fillAmount is powerValue divided by the maximum, so 70 of 100 gives 0.7.
        mDataComponent.fillAmount = mDataComponent.powerValue / mMaxPowerValue;
        if (mDataComponent.fillAmount <= 0.6) {
            shouldOpenUp = false;
        }
        // The test needs equality with 1, so the sound plays only when the value is set to exactly
        // the maximum, as Tick's cap and the refill paths do.
        if (mDataComponent.fillAmount == 1 && !shouldOpenUp) {
            Fabric.EventManager.Instance.PostEvent(StringResolver.ResolveString(1518505802), Fabric.EventAction.PlaySound);
            shouldOpenUp = true;
        }
    }
    /// <summary>
    /// Deducts from powerValue only; fillAmount follows on the next Tick.
    /// </summary>
    private void OnWeaponFired(ref float fireCost) {
        mDataComponent.powerValue -= fireCost;
    }
    private void OnWeaponHandleFired(WeaponComponent aWeaponHandle, int nodeId) {
        WeaponFireCostNode aNode;
        // Only nodes still in the DB have their cost deducted.
        if (mEntities.QueryNode<WeaponFireCostNode>(nodeId, out aNode)) {
            mDataComponent.powerValue -= aNode.fireCost.weaponFireCost;
        }
    }
    /// <summary>
    /// The new rate is added to mRefillRatePerSecond in Tick.
    /// </summary>
    private void OnProgressiveIncrementChanged(ref float progressiveIncrement) {
        mProgressiveRefillRate = progressiveIncrement;
    }
    /// <summary>
    /// Logs the failure remotely and to the console; the power settings keep their previous values.
    /// </summary>
    private static void OnAlternative(Svelto.ServiceLayer.ServiceBehaviour aBehaviour) {
        RemoteLogger.LogError(StringResolver.ResolveString(1518505764), StringResolver.ResolveString(1518505740), null, null);
        Utility.Console.LogWarning(StringResolver.ResolveString(1518505764));
    }
}
/// <summary>
/// Display entry holding a name with a fixed prefix removed, a weight and a descriptor.
/// </summary>
internal sealed class ItemEntry {
    public string name;
    public float weight;
    public bah descriptor;
    public ItemEntry(string displayName, float displayValue, bah blockParameter) : base() {
        name = StripPrefix(displayName);
        weight = displayValue;
        descriptor = blockParameter;
    }
    /// <summary>
    /// Removes the resolved prefix once from the start of the name if it is there; names without it
    /// come back unchanged.
    /// </summary>
    public static string StripPrefix(string displayName) {
        string prefix = StringResolver.ResolveString(1518536658);
        if (displayName.StartsWith(prefix)) {
            return displayName.Substring(prefix.Length);
        }
        return displayName;
    }
}
