/*
 * Lets any thread queue work for Unity's main thread: MainThreadCaller.PushAction adds an action
 * to the static thread-safe queue that MainThreadBehaviour drains from its Unity callbacks. Init
 * stores the calling thread's ID, which isCurrentThreadMain compares against, and finds or creates
 * the named host object for the behaviour, so it has to run on the main thread.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

public class MainThreadBehaviour : MonoBehaviour
{
    // THE READY QUEUE OF MAIN THREAD ACTION
    static Svelto.DataStructures.ThreadSafeQueue<Action> _queue = new Svelto.DataStructures.ThreadSafeQueue<Action>();
    public static Svelto.DataStructures.ThreadSafeQueue<Action> queue
    {  get {return _queue; } }

    /// <summary>
    /// Takes everything queued so far in one DequeueAll call and runs each action in list order on
    /// the thread running the Unity callback; the Count check skips DequeueAll when nothing is
    /// queued. An exception from one action stops the rest of that batch, which has already left
    /// the queue.
    /// </summary>
    private void DequeueAllActions()
    {
        if (queue.Count > 0)
        {
            List<Action> currActions = queue.DequeueAll();
            for (int i = 0; i < currActions.Count; i++)
            {
                Action action = currActions[i];
                action();
            } 
        }
    }

    void OnEnable()
    { DequeueAllActions(); }

    void Update()
    { DequeueAllActions(); }

    void OnDisable()
    { DequeueAllActions(); }

    void OnLevelWasLoaded(int level)
    { DequeueAllActions(); }

    void OnDestroy()
    { DequeueAllActions(); }
}

/// <summary>
/// SINGLE INSTANCE CLASS.
/// </summary>
[Flag]
public sealed class MainThreadCaller
{
    static MainThreadCaller instance = null;
    public static MainThreadCaller Instance
    {
        get
        {
            if (instance == null)
                instance = new MainThreadCaller();
            return instance;
        }
    }

    // THE ID OF THE MAIN THREAD REPRESENTED BY THIS POOR CLASS
    static int _mainThreadID;
    public static bool isCurrentThreadMain
    {
        get
        {
            return _mainThreadID.Equals(Thread.CurrentThread.ManagedThreadId);
        }
    }

    // USED TO SEND CALLBACK TO MAIN THREAD
    public void PushAction(Action action)
    {
        MainThreadBehaviour.queue.Enqueue(action);
    }

    // INIT THE INSTANCE OF THIS CLASS ON MAIN-THREAD
    [Flag]
    static void Init()
    {
        _mainThreadID = Thread.CurrentThread.ManagedThreadId;

        GameObject mainThread = GameObject.Find(StringResolver.ResolveString(1518540103));
        if (mainThread == null) 
            mainThread = new GameObject(StringResolver.ResolveString(1518540103)); 
        // DontDestroyOnLoad keeps the drainer alive across scene loads, and the component is added
        // only when it is missing, so repeated Init calls never create a second one.
        UnityEngine.Object.DontDestroyOnLoad(mainThread);
        MainThreadBehaviour instance = mainThread.GetComponent<MainThreadBehaviour>(); 
        if (instance == null) 
            mainThread.AddComponent<MainThreadBehaviour>();
    }
}
