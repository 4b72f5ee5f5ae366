/*
 * Counts cube type IDs per team from inventory lists and returns their total CPU rating. The
 * counts are sent as a network event and cleared, either five seconds of ticks after collection
 * starts or when the registered world-switch routine runs. The other types are plain data holders:
 * level launch options, a wrapped cube id, cube spawn details and saved settings.
 */
using System.Collections;
using System.Collections.Generic;
using Simulation;
using UnityEngine;
using Svelto.DataStructures;
using Svelto.Ticker;
using Svelto.IoC;

internal sealed class DestroyCubesBonusSender : IDependencyInjectable, ITickable, ITickableBase
{
    private bool _isDestroyBonusActive;
    private float _destroyBonusTimer;

    Dictionary<int, Dictionary< uint, uint >> _cubeCountDataByTeam = new Dictionary<int, Dictionary<uint, uint>> ();

    [Inject]
    internal NetworkEventSender Dispatcher { private get; set; }

    [Inject]
    public IDispatchWorldSwitching WorldSwitching { private get; set; }

    [Inject]
    internal ICubeList CubeList { private get; set; }

    [Inject]
    internal MachineRegistry LevelData { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        // Registers an enumerator that flushes pending counts when the world-switch dispatcher
        // iterates it.
        WorldSwitching.OnWorldIsSwitching.Add(WorldSwitchRoutine());
    }

    public void OnReset()
    {
    }

    /// <summary>
    /// For each item, adds one to its cube type's count under team, creating maps on first use, and
    /// sums CPU ratings; an empty list returns 0 and leaves the timer inactive.
    /// </summary>
    public uint AccumulateCubeRating(int team, FasterList<InventoryItem> cubesData)
    {
        uint totalCPU = 0;
        for (int c = 0; c < cubesData.Count; c++)
        {
            InventoryItem cubeData = cubesData[c];

            Dictionary<uint, uint> cubeCountData;
            if(_cubeCountDataByTeam.TryGetValue(team, out cubeCountData) == false)
            {
                cubeCountData = new Dictionary<uint, uint>();
                _cubeCountDataByTeam.Add(team, cubeCountData);
            }

            uint cubeID = cubeData.GetCubeData().cubeType.ID;
            if(cubeCountData.ContainsKey(cubeID) == false)
            {
                cubeCountData.Add(cubeID, 0);
            }

            cubeCountData[cubeID]++;

            uint usage = CubeList.GetCubeCPURating(cubeData.GetCubeData().cubeType);
            totalCPU += usage;

            _isDestroyBonusActive = true;
        }

        return totalCPU;
    }

    public void Tick(float deltaSec)
    {
        if (_isDestroyBonusActive)
        {
            _destroyBonusTimer += deltaSec;

            // Later adds never reset the timer, so the send comes about five seconds after the
            // first add since the last send.
            if (_destroyBonusTimer >= 5.0f)
            {
                SendDestroyBonusRequest();
            }
        }
    }

    IEnumerator WorldSwitchRoutine()
    {
        SendDestroyBonusRequest();
        yield break;
    }
    
    public void SendDestroyBonusRequest()
    {
        // The timer stops and resets even when nothing is pending; only a non-empty map is sent,
        // and it is cleared afterwards.
        _isDestroyBonusActive = false;
        _destroyBonusTimer = 0;
        if (_cubeCountDataByTeam.Count > 0)
        {
            Dispatcher.SendEvent(NetworkEvents.NetworkEvent.DestroyCubesBonusRequest, new NestedDictionarySerializer(_cubeCountDataByTeam));
            _cubeCountDataByTeam.Clear();
        }
    }
}

internal sealed class LevelLaunchData
{
    string _name;
    bool _isReplay;
    GameModeType _gameMode;
    bool _isTutorial;

    public LevelLaunchData(string name, bool isReplay)
    {
        SetName(name);
        SetIsReplay(isReplay);
        SetIsTutorial(false);
    }

    /// <summary>
    /// This overload leaves _isTutorial at false, while the other leaves _gameMode at its default.
    /// </summary>
    public LevelLaunchData(string name, bool isReplay, GameModeType gameMode)
    {
        SetName(name);
        SetIsReplay(isReplay);
        SetGameMode(gameMode);
    }

    public string GetName() { return _name; }
    void SetName(string value) { _name = value; }

    public bool GetIsReplay() { return _isReplay; }
    void SetIsReplay(bool value) { _isReplay = value; }

    public GameModeType GetGameMode() { return _gameMode; }
    void SetGameMode(GameModeType value) { _gameMode = value; }

    public bool GetIsTutorial() { return _isTutorial; }
    void SetIsTutorial(bool value) { _isTutorial = value; }
}

internal struct CubeId
{
    int _value;

    public CubeId(int value)
    {
        // A struct's fields must be assigned before its methods can be called, so _value is set
        // before SetValue.
        _value = 0;
        SetValue(value);
    }

    void SetValue(int value) { _value = value; }
    public int GetValue() { return _value; }
}

internal struct CubeSpawnInfo
{
    public int mech;
    public int playerWhoDestroyed;
    public ActivationKind cubeType;
    public uint cubeID;

    public CubeSpawnInfo(int mech, int playerWhoDestroyed, uint cubeID, ActivationKind cubeType)
    {
        this.mech = mech;
        this.playerWhoDestroyed = playerWhoDestroyed;
        this.cubeID = cubeID;
        this.cubeType = cubeType;
    }
}

internal sealed class SaveOptions
{
    public bool hasMusic;
    public bool hasSound;
    public bool hasVibration;
    public bool isFullscreen;
    public string playerName;
    public string languageCode;
    public bool showTutorial;
    public int playerId;
    public int userId;
    public bool facebookEnabled;
    public bool inClanOrHasHadTryoutCompleted;
    public bool buildOrderShown;
    public bool isRecruitingClan;
}
