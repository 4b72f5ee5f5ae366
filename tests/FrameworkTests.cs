using System.Collections.Generic;
using Simulation.Hardware.Movement;
using Simulation.Hardware.Movement.Thruster;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    public FrameworkTests()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void ContainerInjectsTheFactoryThatBuildsTheSceneObject()
    {
        IContainer container = new ContextContainer(new ContextNotifier());
        HierarchyRecorder hierarchy = new HierarchyRecorder();
        GameObjectFactory factory = new GameObjectFactory(hierarchy);
        GameObject prefab = new GameObject("prefab");
        prefab.AddComponent<Marker>();
        factory.RegisterPrefab(prefab, StringResolver.ResolveString(1518577156));
        container.Bind<IGameObjectFactory>().AsSingle<IGameObjectFactory>(factory);
        BuildSceneObjectCommand command = new BuildSceneObjectCommand();

        container.Inject(command);
        command.Execute();

        Assert.Single(hierarchy.added);
        Assert.NotSame(prefab, hierarchy.added[0].gameObject);
    }

    [Fact]
    public void CountdownTicksOverFramesUntilTheFrameworkIsDestroyed()
    {
        ContextNotifier notifier = new ContextNotifier();
        IContainer container = new ContextContainer(notifier);
        container.BindSelf<CountdownTimer>();
        CountdownTimer timer = container.Build<CountdownTimer>();
        List<int> ticks = new List<int>();
        timer.AddTickListener(ticks.Add);

        timer.StartCountdown(30);
        EngineLoop.Run(3);
        Assert.Contains(29, ticks);

        notifier.NotifyFrameworkDeinitialized();
        int count = ticks.Count;
        EngineLoop.Run(3);
        Assert.Equal(0, ticks[ticks.Count - 1]);
        Assert.Equal(count, ticks.Count);
    }

    [Fact]
    public void EnginesRootHandsBuiltNodesToTheThrusterAudioEngine()
    {
        FrameTicker ticker = new FrameTicker();
        EnginesRoot root = new EnginesRoot(ticker);
        MachineThrusterAudioEngine engine = new MachineThrusterAudioEngine();
        root.AddEngine(engine);
        ticker.Add(engine);
        ThrusterAudio audio = new ThrusterAudio();

        root.BuildEntity(7, new ThrusterAudioDescriptor(audio));
        EngineLoop.Run(2);

        Assert.Equal(0.25f, audio.timeToUpdate, 3);
        Assert.True(audio.lastRamp[0] > 0f);
    }

    class Marker : MonoBehaviour
    {
    }

    class HierarchyRecorder : IUnityContextHierarchyChangedListener
    {
        public readonly List<MonoBehaviour> added = new List<MonoBehaviour>();

        public void OnMonobehaviourAdded(MonoBehaviour component)
        {
            added.Add(component);
        }

        public void OnMonobehaviourRemoved(MonoBehaviour component)
        {
        }
    }

    class ThrusterAudioDescriptor : EntityDescriptor
    {
        public ThrusterAudioDescriptor(ThrusterAudio audio) : base(new INodeBuilder[] { new NodeBuilder<MachineThrusterAudioNode>() }, audio)
        {
        }
    }

    class ThrusterAudio : IAudioUpdateTimeComponent, IThrusterAudioNamesComponent, IAudioGameObjectComponent, IThrusterAudioStateComponent, IRampAndFadeTimeComponent, IObjectDisabledComponent
    {
        public float timeToUpdate { get; set; } = -1f;
        public string[] playSound { get; } = { "play" };
        public string[] loopSound { get; } = { "loop" };
        public string[] stopSound { get; } = { "stop" };
        public GameObject audioGO { get; } = new GameObject("audio");
        public bool[] lastJetState { get; } = new bool[1];
        public bool[] isJetLevelPlaying { get; } = new bool[1];
        public float[] playStopTimePerLevel { get; } = new float[1];
        public float[] lastRamp { get; } = new float[1];
        public float totalRampUpTime { get; } = 1f;
        public float totalFadeTime { get; } = 10f;
        public Dispatcher<IObjectDisabledComponent, int> objectDisabled { get; } = new Dispatcher<IObjectDisabledComponent, int>(null);
    }
}
