/*
 * Spawns a player-type machine with an AI mind from serialized model and colour data. After
 * injection it requests the colour palette once. BuildMachine builds the cube graph and registers
 * the player name, then collects each part's transform and renderers while fixing layers and
 * colours. It wraps the parts in a physics body, batches the batchable renderers and, when there
 * are parts, attaches a mind and tick-driven updaters. Finally it places the machine at the chosen
 * path node, facing the next node, and runs the registration command with the filled
 * MachineContext.
 */
using System.Collections.Generic;
using Simulation;
using Simulation.SinglePlayer;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UnityEngine;

internal sealed class MachineSpawner2 : IDependencyInjectable
{
  /// <summary>
  /// Set by the palette service answer; ApplyPartColor and the renderer batcher index into it, so a
  /// machine can only be built after the answer has arrived.
  /// </summary>
  private ColorPaletteData _colorPaletteData;
  /// <summary>
  /// The same dictionary instance is handed to every MachineBuilder this spawner creates.
  /// </summary>
  private Dictionary<CubeTypeID, GameObject> _cubePrefabs = new Dictionary<CubeTypeID, GameObject>();

  void IDependencyInjectable.OnDependenciesInjected()
  {
    IColorPaletteRequest colorPaletteServiceRequest =
      ServiceRequests.Create<IColorPaletteRequest>();

    colorPaletteServiceRequest.SetAnswer(new ServiceAnswer<ColorPaletteData>(
        (   data) => _colorPaletteData                 = data,
        (behaviour)
          => {
          // A failure only shows the service error window and leaves the palette as it was.
          ErrorWindow.ShowServiceErrorWindow(behaviour);
          }));

    colorPaletteServiceRequest.Execute();
  }

  [Inject] internal AIMindSpawner MachineBuilder { get; set; }
  [Inject] internal ICubeList CubeList { private get; set; }
  [Inject] internal ICubeFactory CubeFactory { private get; set; }
  [Inject] internal CommandBuilder AwtFactory { private get; set; }
  [Inject] internal IMonoBehaviourFactory MonoFactory { private get; set; }
  [Inject] internal ITicker Ticker { private get; set; }
  [Inject] internal aeb Movement { private get; set; }
  [Inject] internal PhysicsSyncRegistrar Placement { private get; set; }
  [Inject] internal IServiceRequestFactory ServiceRequests { private get; set; }
  [Inject] internal BuildSettings ControllerFactory { private get; set; }
  [Inject] internal MachineEvents Pathing { private get; set; }
  [Inject] internal IEntityFactory EntityFactory { private get; set; }
  [Inject] internal PlayerRosterService Notifier { private get; set; }

  public void BuildMachine(byte[] modelData,
                           byte[] colorData,
                           string machineName,
                           string playerName,
                           int    aiIndex)
  {
    AiSettings aiSettings = new AiSettings();
    aiSettings.driveSettings = new DriveSettings();
    aiSettings.botName = playerName;

    // The start node also fixes the spawn facing and the mind's first target, through its
    // NextNode.
    PathNode startNode = MachineBuilder.PickRandomPathNode(false);

    MachineContext context = new MachineContext();
    context.model = new MachineModel(modelData);
    context.model.SetColorData(colorData);

    MachineBuilder builder = new MachineBuilder(CubeFactory, ServiceRequests, CubeList, _cubePrefabs, ControllerFactory, Pathing);
    context.healthState = new GameSettings();
    context.colliders = new FasterList<InventoryItem>();

    // Fills healthState, context.info and the colliders list with the built parts; the loop below
    // works from that list.
    MachineGraph graph = builder.BuildMachine(context.model.agjt(),
                                              context.healthState,
                                              context.info,
                                              context.colliders,
                                              TargetType.Player);

    RegisterPlayer(aiSettings);

    int partCount = context.colliders.Count;
    context.transforms = new FasterList<Transform>(partCount);
    FasterList<PingAnchor> batchedParts = new FasterList<PingAnchor>(partCount);
    context.renderers = new FasterList<Renderer>();

    // Batchable parts are collected for the batcher call further down; the other parts keep their
    // own renderers, inactive children included.
    foreach (InventoryItem item in context.colliders)
    {
      GameObject partObject = context.healthState.GetCubeObject(item.cubeGridPos);
      Transform partTransform = partObject.transform;

      if (item.GetPartCubeData().isBatchable)
        batchedParts.Add(new PingAnchor(partTransform, item));
      else
        context.renderers.AddRange(partObject.GetComponentsInChildren<Renderer>(true));

      context.transforms.Add(partTransform);
      FixPartLayers(partTransform);
      ApplyPartColor(partObject, item);
    }

    Vector3[] bounds = ShotKeyFactory.GetMinMaxPositions(context.transforms);
    Vector3 spawnPosition = startNode.position;

    // The body is built at the origin with identity rotation; its root is given the spawn position
    // and rotation near the end.
    RigidbodyStripper body = PhysicsBodyFactory.CreatePhysicsBody(context.transforms,
                                    context.colliders,
                                    Vector3.zero,
                                    Vector3.zero,
                                    Quaternion.identity,
                                    context.healthState,
                                    TargetType.Player);

    Rigidbody machineRigidbody = body.primaryRigidbody;
    Transform machineTransform = machineRigidbody.transform;

    graph.CollisionGraph.Rebuild(LayerMasks.LayerIndex06, 4f, machineTransform);
    graph.TriggerController.PlaceSphere(machineTransform, LayerMasks.LayerIndex06, graph.CollisionGraph, context.info.MachineCenter);
    machineRigidbody.gameObject.AddComponent<WeaponRaycast>();

    context.trackedItems = new List<RigidbodyStripper>();
    context.trackedItems.Add(body);
    context.partsLayout = graph.CollisionGraph;
    context.damageModel = graph.TriggerController;
    context.machineObject = body.rootObject;
    IMachineBuilder.AddMachineRootComponents(machineRigidbody.gameObject);
    // Turning the root off and on makes Unity run OnDisable and OnEnable on its components,
    // including the ones added just above.
    context.machineObject.SetActive(false);
    context.machineObject.SetActive(true);

    // Needs machineTransform, so it runs after the body exists; the renderers of the object it
    // returns join the non-batched ones.
    GameObject batchedObject = CubeRendererBatcher.BatchCubeRenderers(_colorPaletteData, machineTransform, batchedParts, TargetType.Player);
    context.renderers.AddRange(batchedObject.GetComponentsInChildren<Renderer>(true));

    // Starts at float.MaxValue, so the check below replaces it with the rigidbody's y for any y
    // below that maximum.
    float lowestConnectedCubeValue = float.MaxValue;
    AutomaticButtonAssignment cubeButtonAssignment = new AutomaticButtonAssignment();
    cubeButtonAssignment.PopulateCubeControls(context.transforms);
    if (machineRigidbody.position.y < lowestConnectedCubeValue)
    {
      lowestConnectedCubeValue = machineRigidbody.position.y;
    }

    machineRigidbody.gameObject.name = playerName;
    machineRigidbody.gameObject.AddComponent<LocallyControlTeleportAway>();

    // Lifts the spawn point by max(lowest - bounds[0].y + GridToWorld(2), 0). With a rigidbody y
    // of 0, a bounds[0].y of -1.5 and a GridToWorld result of 0.5, the point rises by 2.0; a
    // negative sum leaves it where it is.
    spawnPosition.y += Mathf.Max(lowestConnectedCubeValue - bounds[0].y + AimMath.GridToWorld(2f, TargetType.Player), 0f);

    // A machine with no parts gets no mind and none of the tick-driven movement, physics, steering
    // or hover-blade updaters.
    if (context.colliders.Count > 0)
    {
      AIMind mind = MachineBuilder.SpawnMind(machineRigidbody.gameObject,
                                             context.transforms,
                                             aiSettings,
                                             float.MaxValue,
                                             10.0f,
                                             0.4f);
      mind.nextPathNode = startNode.NextNode;
      mind.aiIndex = aiIndex;

      // The four updaters below are each given the same injected Ticker.
      aqr movementUpdater = new aqr();
      movementUpdater.StartForwarding(machineRigidbody, mind.moveMachine.GetMachineControl(), Ticker);

      SpeedometerSampler physicsUpdater = new SpeedometerSampler();
      physicsUpdater.Init(machineRigidbody, Ticker);

      SteeringTorqueUpdater steeringUpdater = new SteeringTorqueUpdater();
      steeringUpdater.InitSteering(machineRigidbody, mind.moveMachine.GetMachineControl(), Ticker);

      HoverBladeManager hoverBlades = new HoverBladeManager();
      hoverBlades.InitialiseHoverBlades(machineRigidbody.gameObject, Ticker);
    }

    GameObject machineGameObject = machineRigidbody.gameObject;
    // Adds the centre and camera-pivot children to the rigidbody object, using MachineCenter and
    // MachineSize from context.info.
    ParentAndCenterAllCubes(machineGameObject.transform, context.info);

    // Faces the machine from the start node toward its next node.
    Quaternion spawnRotation = Quaternion.LookRotation(startNode.NextNode.position - startNode.position);
    body.rootObject.transform.position = spawnPosition;
    body.rootObject.transform.rotation = spawnRotation;

    Placement.aeel(machineRigidbody, context.healthState, true);

    Utility.Console.Log(StringResolver.ResolveString(1518502067) + aiIndex);

    // Last step: the filled context, aiIndex and playerName go to the registration command, which
    // runs at once.
    RegisterPlayerMachineCommand spawnCommand = AwtFactory.Build<RegisterPlayerMachineCommand>().syo(aiIndex, 1, playerName, context);
    spawnCommand.Execute();
  }

  /// <summary>
  /// Sets centerTransform before creating the camera pivot. The pivot sits at the same
  /// MachineCenter, pushed forward along local z by 0.1666 of MachineSize.z; for a size z of 12
  /// that is about 2.0.
  /// </summary>
  private void ParentAndCenterAllCubes(Transform rawMachineTransform, MachineInfo machineInfoComponent)
  {
    machineInfoComponent.centerTransform = CenterGenerator(rawMachineTransform, machineInfoComponent);

    GameObject targetCubeGameObject = new GameObject(StringResolver.ResolveString(1518538825));
    Transform targetCubeGameObjectTransform = targetCubeGameObject.transform;
    targetCubeGameObjectTransform.parent = rawMachineTransform;

    targetCubeGameObjectTransform.localPosition =
      machineInfoComponent.MachineCenter + new Vector3(0.0f, 0.0f, machineInfoComponent.MachineSize.z * 0.1666f);

    machineInfoComponent.cameraPivotTransform = targetCubeGameObjectTransform;
  }

  /// <summary>
  /// Creates a child object that carries a MachineCenter component at the machine's centre in local
  /// space, and returns its transform.
  /// </summary>
  private Transform CenterGenerator(Transform rawMachineTransform, MachineInfo machineInfoComponent)
  {
    GameObject machineCenterBaseObject =
      new GameObject(StringResolver.ResolveString(1518538834));

    machineCenterBaseObject.AddComponent<MachineCenter>();
    
    Transform machineGameObjectCenterPivot  = machineCenterBaseObject.transform;
    machineGameObjectCenterPivot.parent     = rawMachineTransform;
    machineGameObjectCenterPivot.localPosition = machineInfoComponent.MachineCenter;
    
    return machineGameObjectCenterPivot;
  }

  /// <summary>
  /// Batchable parts only get the palette diffuse colour stored on the item; the others get a
  /// MachinePartColorUpdater initialised with the item's full palette entry.
  /// </summary>
  private void ApplyPartColor(GameObject partObject, InventoryItem item)
  {
    if (item.GetPartCubeData().isBatchable)
    {
      item.paletteDiffuseColor = _colorPaletteData[item.colorPaletteIndex].diffuse;
    }
    else
    {
      MachinePartColorUpdater colorUpdater = partObject.AddComponent<MachinePartColorUpdater>();
      colorUpdater.Initialize(_colorPaletteData[item.colorPaletteIndex]);
    }
  }

  /// <summary>
  /// Runs two passes over the part and its active children, in this order. Objects on layer 03 move
  /// to 05, then every collider object not on layer 18 moves to 06, so a collider that started on
  /// 03 ends on 06.
  /// </summary>
  private void FixPartLayers(Transform partTransform)
  {
    Transform[] childTransforms = partTransform.GetComponentsInChildren<Transform>();
    foreach (Transform child in childTransforms)
    {
      if (child.gameObject.layer == LayerMasks.LayerIndex03)
      {
        child.gameObject.layer = LayerMasks.LayerIndex05;
      }
    }

    Collider[] colliders = partTransform.GetComponentsInChildren<Collider>();
    foreach (Collider collider in colliders)
    {
      if (collider.gameObject.layer != LayerMasks.LayerIndex18)
      {
        collider.gameObject.layer = LayerMasks.LayerIndex06;
      }
    }
  }

  /// <summary>
  /// Adds a roster record keyed by the bot name, which also fills three name fields of the
  /// MachineData; it uses keyboard control and leaves the remaining fields zero, false or null.
  /// </summary>
  private void RegisterPlayer(AiSettings aiSettings)
  {
    Notifier.TryAddRecord(new MachineData(aiSettings.botName,
                                          aiSettings.botName,
                                          null,
                                          0,
                                          0u,
                                          false,
                                          aiSettings.botName,
                                          0,
                                          null,
                                          null,
                                          ControlType.KeyboardControl),
                          aiSettings.botName);
  }
}
