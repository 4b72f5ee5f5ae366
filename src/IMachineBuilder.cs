using System.Collections.Generic;
using Simulation;
using Simulation.Hardware.Movement.Rotors;
using Simulation.Hardware.Movement.Thruster;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class IMachineBuilder
{
    private const string ROOT_NAME = "MachineRoot";

    private readonly Dictionary<CubeTypeID, GameObject> _reusedCubes = new Dictionary<CubeTypeID, GameObject>();

    [Inject]
    internal ICubeFactory CubeFactory { private get; set; }

    [Inject]
    internal IServiceRequestFactory ServiceRequests { private get; set; }

    [Inject]
    internal ICubeList CubeList { private get; set; }

    [Inject]
    internal BuildSettings ColliderSettings { private get; set; }

    [Inject]
    internal MachineEvents MachineEvents { private get; set; }

    [Inject]
    internal MachineSpawner LocalMachineSpawner { private get; set; }

    public void BuildLocalMachine(ref MachineContext machine, Vector3 position, Quaternion rotation, bool isActive, out MachineGraph graph, out RigidbodyStripper rig)
    {
        Build(machine, position, rotation, out graph, out rig);
        rig.rootObject.SetActive(isActive);
        LocalMachineSpawner.SpawnMachine(rig, machine.info, isActive);
        AddMachineRootComponents(rig.primaryRigidbody.gameObject);
    }

    public void BuildRemoteMachine(ref MachineContext machine, Vector3 position, Quaternion rotation, out MachineGraph graph, out RigidbodyStripper rig)
    {
        Build(machine, position, rotation, out graph, out rig);
        rig.primaryRigidbody.isKinematic = true;
        AddMachineRootComponents(rig.primaryRigidbody.gameObject);
    }

    private void Build(MachineContext machine, Vector3 position, Quaternion rotation, out MachineGraph graph, out RigidbodyStripper rig)
    {
        MachineBuilder builder = new MachineBuilder(CubeFactory, ServiceRequests, CubeList, _reusedCubes, ColliderSettings, MachineEvents);
        machine.healthState = new GameSettings();
        machine.colliders = new FasterList<InventoryItem>();
        graph = builder.BuildMachine(machine.model.agjt(), machine.healthState, machine.info, machine.colliders, TargetType.Player);

        machine.transforms = new FasterList<Transform>(machine.colliders.Count);
        float mass = 0f;
        for (int i = 0; i < machine.colliders.Count; i++)
        {
            InventoryItem item = machine.colliders[i];
            GameObject cube = machine.healthState.GetCubeObject(item.location);
            if (cube != null)
            {
                machine.transforms.Add(cube.transform);
            }
            mass += item.mass;
        }

        GameObject root = new GameObject(ROOT_NAME);
        root.transform.position = position;
        root.transform.rotation = rotation;
        rig = new RigidbodyStripper(machine.transforms, root);
        for (int i = 0; i < machine.transforms.Count; i++)
        {
            machine.transforms[i].SetParent(root.transform, false);
        }
        Rigidbody body = root.AddComponent<Rigidbody>();
        if (mass > 0f)
        {
            body.mass = mass;
        }
        body.centerOfMass = machine.info.MachineCenter;
        rig.primaryRigidbody = body;

        machine.renderers = new FasterList<Renderer>();
        machine.renderers.AddRange(root.GetComponentsInChildren<Renderer>(true));
    }

    internal static void AddMachineRootComponents(GameObject machineRoot)
    {
        machineRoot.AddComponent<MachineOwnerMonoBehaviour>();
        machineRoot.AddComponent<MachineInputMonoBehaviour>();
        machineRoot.AddComponent<MachineGroundedMonoBehaviour>();
        machineRoot.AddComponent<MachineDataComponentImplementor>();
        machineRoot.AddComponent<MachineStateComponentImplementor>();
        machineRoot.AddComponent<ThrusterAudioComponentImplementor>();
        machineRoot.AddComponent<MachineRotorComponentImplementor>();
        machineRoot.AddComponent<MachineRotorAudioComponentImplementor>();
        machineRoot.AddComponent<MachineEntityDescriptorHolder>();
    }
}
