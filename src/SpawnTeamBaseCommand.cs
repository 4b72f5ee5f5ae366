/*
 * Spawns both team bases, for teams 0 and 1, from a MachineTransformSnapshot given to Inject, so
 * Inject must run before Execute. For each team, the base object is created and activated, its
 * colliders are tagged with the team, and it is registered in the injected registries with an ID
 * equal to the team ID. It is then placed so its base cube lands at the snapshot's position, and
 * it gets a highlight, a beam setting, an indicator, an audio hookup and a health descriptor. A
 * team's base counts as its own when the local user ID equals that team ID.
 */
using Simulation;
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

sealed class SpawnTeamBaseCommand : IInjectableCommand<object>
{
    [Inject] public ParentChildIndex parentChildIndex { private get; set; }
    [Inject] public ColliderLookup colliderLookup { private get; set; }
    [Inject] public IMachineBuilder machineBuilder { private get; set; }
    [Inject] public CubePrefabResolver cubePrefabResolver { private get; set; }
    [Inject] public GameObjectMap gameObjectMap { private get; set; }
    [Inject] public TargetRigidbodyRegistry rigidbodyRegistry { private get; set; }
    [Inject] public PlacementRules placementRules { private get; set; }
    [Inject] public ITargetRegistry targetRegistry { private get; set; }
    [Inject] public MachineRegistry machineRegistry { private get; set; }
    [Inject] public TeamBaseLocator teamBaseLocator { private get; set; }

    [Inject] public TeamBaseDestructionAudioTrigger teamBaseDestructionAudioTrigger { private get; set; }

    [Inject] public IGameObjectFactory gameObjectFactory { private get; set; }

    [Inject] public BoolChangeNotifier boolChangeNotifier { private get; set; }
    [Inject] public CubeEventsRegistry cubeEventsRegistry { private get; set; }
    [Inject] public IGameplayFactoryService gameplayFactoryService { private get; set; }
    [Inject] public TeamHighlightColorizer highlightColorizer { private get; set; }
    [Inject] public PlayerRosterService playerRosterService { private get; set; }

    /// <summary>
    /// World-space drop applied to the base root after positioning, so the whole base sits 2.4
    /// units lower than the snapshot position.
    /// </summary>
    const float _melterOffset = 2.4f;

    public Svelto.Command.ICommand Inject(object optionalObject)
    {
        // If the argument is not a MachineTransformSnapshot, the cast yields null and the later
        // read in SpawnBase throws NullReferenceException.
        _baseData = optionalObject as MachineTransformSnapshot;
        return this;
    }

    public void Execute()
    {
        SpawnBase();
    }

    void SpawnBase()
    {
        TuningValues tuning = new TuningValues();
        tuning.count = _baseData.frameIndex;
        tuning.speed = _baseData.speed;
        tuning.scale = _baseData.speed;
        tuning.delay = _baseData.throttle;

        // Both bases receive the same tuning values built from the snapshot.
        CreateBase(0, tuning);
        CreateBase(1, tuning);
    }

    void CreateBase(int teamId, TuningValues tuning)
    {
        bool isOwn = IsOwnBase(teamId);

        MachineContext baseContext = gameplayFactoryService.CreateBaseObject(teamId);
        baseContext.machineObject.SetActive(true);

        AssignCollisionTeam(baseContext.colliders, teamId);

        InitializeBaseDataForTeam(baseContext, teamId);

        // The base cube has to be found before placement, because PlaceBase uses its local
        // position to offset the root.
        GameObject baseCube = FindBaseCube(baseContext.machineObject);
        Transform baseCubeTransform = baseCube.transform;

        PlaceBase(baseContext, _baseData.positions[teamId], _baseData.rotations[teamId], baseCubeTransform);
        teamBaseLocator.RegisterBasePosition(_baseData.positions[teamId], isOwn);

        AssignHighlight(isOwn, baseContext);

        AssignConfigurationForRenderer(isOwn, baseCubeTransform);

        CreateWeaknessIndicator(isOwn, baseCubeTransform);

        teamBaseDestructionAudioTrigger.AddBase(teamId, baseCube);

        HealthDescriptor descriptor = new HealthDescriptor(teamId, teamId, isOwn, TargetType.TeamBase, baseContext, tuning);

        cubeEventsRegistry.InitializeTeamBase(descriptor);
    }

    GameObject FindBaseCube(GameObject baseObject)
    {
        return baseObject.GetComponentInChildren<CubeInstance>().gameObject;
    }

    void AssignCollisionTeam(FasterList<InventoryItem> colliders, int value)
    {
        // Both the collision team and the weakpoint index are set to the team ID.
        for (int i = 0; i < colliders.Count; i++)
        {
            colliders[i].collisionTeamId = value;
            colliders[i].collisionWeakpointIndex = value;
        }
    }

    void InitializeBaseDataForTeam(MachineContext baseContext, int teamId)
    {
        // A base's ID is its team ID, so every registration below is keyed by TeamBase together
        // with 0 or 1.
        int baseId = teamId;
        baseContext.ownerIndex = baseId;

        parentChildIndex.Link(TargetType.TeamBase, teamId, baseId);
        parentChildIndex.SetValue(TargetType.TeamBase, teamId, baseId);
        colliderLookup.RegisterLayout(TargetType.TeamBase, baseId, baseContext.partsLayout);
        gameObjectMap.Register(TargetType.TeamBase, baseId, baseContext.machineObject);
        // Only the first tracked item's primary rigidbody is registered.
        rigidbodyRegistry.SetRigidbody(TargetType.TeamBase, baseId, baseContext.trackedItems[0].primaryRigidbody);
        machineRegistry.Register(TargetType.TeamBase, baseId, baseContext.healthState);
        placementRules.AddTarget(TargetType.TeamBase, teamId);
        targetRegistry.RegisterTarget(TargetType.TeamBase, teamId, teamId);
    }

    void CreateWeaknessIndicator(bool isOwn, Transform parent)
    {
        GameObject weaknessIndicator = null;
        if (isOwn)
        {
            // The indicator is built from one of two resource names, chosen by whether the base is
            // the local player's own.
            weaknessIndicator = gameObjectFactory.Build(StringResolver.Lookup(1518515149));
        }
        else
        {
            weaknessIndicator = gameObjectFactory.Build(StringResolver.Lookup(1518515109));
        }

        weaknessIndicator.transform.SetParent(parent);
        // Local position and rotation are zeroed after parenting, so the indicator sits at the
        // base cube's origin whatever its world pose was when built.
        weaknessIndicator.transform.localPosition = Vector3.zero;
        weaknessIndicator.transform.localRotation = Quaternion.identity;
    }

    void PlaceBase(MachineContext baseContext, Vector3 position, Quaternion rotation, Transform baseCubeTransform)
    {
        // Subtracts the rotated cube offset so the cube ends up at the target position. With
        // identity rotation, target (10,0,0) and cube local position (0,1,0), the root goes to
        // (10,-1,0) and then, after the drop, to (10,-3.4,0), leaving the cube at (10,-2.4,0).
        Vector3 rootPosition = position - rotation * baseCubeTransform.localPosition;
        Transform rootTransform = baseContext.trackedItems[0].rootObject.transform;
        rootTransform.position = rootPosition - new Vector3(0f, _melterOffset, 0f);
        rootTransform.rotation = rotation;
    }

    void AssignHighlight(bool isOwn, MachineContext baseContext)
    {
        // The highlight flag is the inverse of ownership, so it is set for the other team's base.
        highlightColorizer.SetHighlight(!isOwn, baseContext.machineObject);
    }

    void AssignConfigurationForRenderer(bool isOwn, Transform indicatorTransform)
    {
        // Expects a BaseBeamTeamSwitcher on the base cube itself; GetComponent returns null
        // otherwise, and the call below then throws.
        BaseBeamTeamSwitcher switcher = indicatorTransform.GetComponent<BaseBeamTeamSwitcher>();
        switcher.SwitchBeam(isOwn);
    }

    bool IsOwnBase(int currentTeamId)
    {
        return (int)playerRosterService.GetLocalUserId() == currentTeamId;
    }

    MachineTransformSnapshot _baseData;
}
