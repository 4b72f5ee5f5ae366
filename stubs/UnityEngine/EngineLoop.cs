// Stand-in for the engine's player loop: runs frames (input, Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys, time), loads scenes and resets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private const int MaxFixedStepsPerFrame = 10;

        private static readonly List<GameObject> _gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _fixedUpdaters = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _updaters = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _lateUpdaters = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _pendingStart = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _snapshot = new List<MonoBehaviour>();
        private static readonly List<Object> _pendingDestroys = new List<Object>();
        private static readonly List<string> _openedUrls = new List<string>();
        private static readonly List<Action> _posted = new List<Action>();
        private static bool _inFrame;
        private static bool _quitNotified;
        private static string _pendingScene;

        public static bool QuitRequested { get; private set; }

        public static Action<string> SceneLoader { get; set; }

        public static IReadOnlyList<string> OpenedUrls
        {
            get { return _openedUrls; }
        }

        internal static bool InEndOfFrame { get; private set; }

        internal static string ActiveSceneName { get; private set; } = string.Empty;

        public static void Frame()
        {
            _inFrame = true;
            try
            {
                Time.BeginFrame();
                InputState.BeginFrame(Time.frameCount);
                RunPosted();
                RunPendingStarts();
                InputState.DispatchClicks();
                RunFixedSteps();
                RunPendingStarts();
                RunUpdates();
                CoroutineScheduler.RunUpdatePass();
                RunLateUpdates();
                InEndOfFrame = true;
                CoroutineScheduler.RunEndOfFramePass();
                InEndOfFrame = false;
                RunDueDestroys();
                if (_pendingScene != null)
                {
                    string scene = _pendingScene;
                    _pendingScene = null;
                    PerformSceneLoad(scene);
                }
                if (QuitRequested)
                {
                    NotifyQuit();
                }
                RemoveDestroyedBehaviours();
                Time.EndFrame();
            }
            finally
            {
                InEndOfFrame = false;
                _inFrame = false;
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        public static void LoadInput(IEnumerable<string> lines)
        {
            InputState.Load(lines);
        }

        public static void AddResource(string path, Object asset)
        {
            Resources.Add(path, asset);
        }

        public static void Reset()
        {
            foreach (GameObject gameObject in _gameObjects.ToArray())
            {
                if (ReferenceEquals(gameObject.transform.parent, null))
                {
                    Lifecycle.DestroyGameObject(gameObject);
                }
            }
            foreach (GameObject gameObject in _gameObjects.ToArray())
            {
                Lifecycle.DestroyGameObject(gameObject);
            }
            _gameObjects.Clear();
            _behaviours.Clear();
            _fixedUpdaters.Clear();
            _updaters.Clear();
            _lateUpdaters.Clear();
            _pendingStart.Clear();
            _pendingDestroys.Clear();
            _openedUrls.Clear();
            _posted.Clear();
            CoroutineScheduler.Clear();
            Resources.Clear();
            Screen.ResetState();
            Cursor.ResetState();
            Network.ResetState();
            PhysicsWorld.Clear();
            Camera.ClearAll();
            InputState.Reset();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Application.ResetState();
            QuitRequested = false;
            _quitNotified = false;
            _pendingScene = null;
            ActiveSceneName = string.Empty;
            SceneLoader = null;
            InEndOfFrame = false;
        }

        internal static void Register(GameObject gameObject)
        {
            _gameObjects.Add(gameObject);
        }

        internal static void Unregister(GameObject gameObject)
        {
            _gameObjects.RemoveAll(item => ReferenceEquals(item, gameObject));
        }

        internal static List<GameObject> LiveGameObjects()
        {
            return _gameObjects;
        }

        internal static void Track(MonoBehaviour behaviour)
        {
            _behaviours.Add(behaviour);
            _pendingStart.Add(behaviour);
            MessageTable messages = behaviour.Messages;
            if (messages.FixedUpdate != null)
            {
                _fixedUpdaters.Add(behaviour);
            }
            if (messages.Update != null)
            {
                _updaters.Add(behaviour);
            }
            if (messages.LateUpdate != null)
            {
                _lateUpdaters.Add(behaviour);
            }
        }

        internal static void Post(Action action)
        {
            _posted.Add(action);
        }

        internal static void SendToAll(string methodName, object value)
        {
            foreach (GameObject gameObject in _gameObjects.ToArray())
            {
                if (!gameObject.IsDestroyed && gameObject.activeInHierarchy)
                {
                    Messaging.Send(gameObject, methodName, value);
                }
            }
        }

        private static void RunPosted()
        {
            if (_posted.Count == 0)
            {
                return;
            }
            Action[] actions = _posted.ToArray();
            _posted.Clear();
            foreach (Action action in actions)
            {
                action();
            }
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
        }

        internal static void RecordUrl(string url)
        {
            _openedUrls.Add(url);
        }

        internal static void RequestSceneLoad(string sceneName)
        {
            if (_inFrame)
            {
                _pendingScene = sceneName;
            }
            else
            {
                PerformSceneLoad(sceneName);
            }
        }

        internal static void ScheduleDestroy(Object target)
        {
            _pendingDestroys.Add(target);
        }

        internal static void DestroyNow(Object target)
        {
            GameObject gameObject = target as GameObject;
            if (gameObject != null)
            {
                Lifecycle.DestroyGameObject(gameObject);
                return;
            }
            Component component = target as Component;
            if (component != null)
            {
                Lifecycle.DestroyComponent(component);
                return;
            }
            target.IsDestroyed = true;
        }

        private static void PerformSceneLoad(string sceneName)
        {
            foreach (GameObject gameObject in _gameObjects.ToArray())
            {
                if (!gameObject.IsDestroyed && ReferenceEquals(gameObject.transform.parent, null) && !gameObject.KeepOnLoad)
                {
                    Lifecycle.DestroyGameObject(gameObject);
                }
            }
            ActiveSceneName = sceneName ?? string.Empty;
            Action<string> loader = SceneLoader;
            if (loader != null)
            {
                loader(ActiveSceneName);
            }
        }

        private static void RunPendingStarts()
        {
            if (_pendingStart.Count == 0)
            {
                return;
            }
            _snapshot.Clear();
            _snapshot.AddRange(_pendingStart);
            foreach (MonoBehaviour behaviour in _snapshot)
            {
                if (behaviour.IsDestroyed)
                {
                    _pendingStart.Remove(behaviour);
                    continue;
                }
                if (behaviour.Started || !behaviour.Running)
                {
                    continue;
                }
                _pendingStart.Remove(behaviour);
                Lifecycle.RunStart(behaviour);
            }
            _snapshot.Clear();
        }

        private static void RunFixedSteps()
        {
            int steps = 0;
            while (Time.BeginFixedStep())
            {
                try
                {
                    if (steps < MaxFixedStepsPerFrame)
                    {
                        RunMessage(_fixedUpdaters, Message.FixedUpdate);
                    }
                }
                finally
                {
                    Time.EndFixedStep();
                }
                steps++;
            }
        }

        private static void RunUpdates()
        {
            RunMessage(_updaters, Message.Update);
        }

        private static void RunLateUpdates()
        {
            RunMessage(_lateUpdaters, Message.LateUpdate);
        }

        private static void RunMessage(List<MonoBehaviour> receivers, Message message)
        {
            if (receivers.Count == 0)
            {
                return;
            }
            _snapshot.Clear();
            _snapshot.AddRange(receivers);
            bool anyDestroyed = false;
            foreach (MonoBehaviour behaviour in _snapshot)
            {
                if (behaviour.IsDestroyed)
                {
                    anyDestroyed = true;
                    continue;
                }
                if (!behaviour.Running || !behaviour.Started)
                {
                    continue;
                }
                MessageTable messages = behaviour.Messages;
                switch (message)
                {
                    case Message.FixedUpdate:
                        Lifecycle.Call(behaviour, messages.FixedUpdate);
                        break;
                    case Message.Update:
                        Lifecycle.Call(behaviour, messages.Update);
                        break;
                    default:
                        Lifecycle.Call(behaviour, messages.LateUpdate);
                        break;
                }
            }
            _snapshot.Clear();
            if (anyDestroyed)
            {
                receivers.RemoveAll(behaviour => behaviour.IsDestroyed);
            }
        }

        private static void RemoveDestroyedBehaviours()
        {
            _behaviours.RemoveAll(behaviour => behaviour.IsDestroyed);
        }

        private static void RunDueDestroys()
        {
            if (_pendingDestroys.Count == 0)
            {
                return;
            }
            Object[] due = _pendingDestroys.ToArray();
            _pendingDestroys.Clear();
            foreach (Object target in due)
            {
                if (!target.IsDestroyed)
                {
                    DestroyNow(target);
                }
            }
        }

        private static void NotifyQuit()
        {
            if (_quitNotified)
            {
                return;
            }
            _quitNotified = true;
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (!behaviour.IsDestroyed && behaviour.Running)
                {
                    Lifecycle.Call(behaviour, behaviour.Messages.OnApplicationQuit);
                }
            }
        }

        private enum Message
        {
            FixedUpdate,
            Update,
            LateUpdate
        }
    }
}
