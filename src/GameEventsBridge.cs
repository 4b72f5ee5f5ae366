/*
 * Feeds player, machine, cube and status information into a native game-events handle held in
 * _eventsHandle. On framework initialisation it subscribes handlers to level, progress, CPU,
 * session time, machine loading, cube counts and garage UI events, then CreateGameEvents declares
 * four categories of sized keys, creates the handle and starts service requests whose answers fill
 * keys later. Each write goes through begin transaction, one or more SetInfoKey calls, then
 * commit. The level, progress and garage handlers unsubscribe themselves after their first run,
 * and _cubesReady blocks cube count writes while a rebuild is in progress. Destruction
 * unsubscribes every handler and closes the handle if one was created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OWGameEvents;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed partial class GameEventsBridge : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    /// <summary>
    /// The static initializer runs EnableLogger once when the type is first initialised, before any
    /// instance exists; the stored 1 only gives the call somewhere to run.
    /// </summary>
    private static int s_loggerEnabled = EnableLogger();

    /// <summary>
    /// Written by ref in owgame_events_create; stays IntPtr.Zero until then, which
    /// OnFrameworkDestroyed checks before closing.
    /// </summary>
    private IntPtr _eventsHandle;
    /// <summary>
    /// Cost from the latest machine data answer, written as text into a machine key.
    /// </summary>
    private uint _machineCost;
    /// <summary>
    /// True after garage initialisation or after a rebuild ends, false from the start of a rebuild;
    /// OnCubeCountChanged drops updates while it is false.
    /// </summary>
    private bool _cubesReady;
    /// <summary>
    /// Cube ID to the cube's name string key; that string is also the key name in the cube
    /// category, so only cubes listed at creation can be written.
    /// </summary>
    private Dictionary<uint, string> _cubeNameKeys;

    [Inject]
    public IPlayerLevel PlayerLevel { private get; set; }
    [Inject]
    public IPlayerLevelAdvancementController PlayerLevelAdvancement { private get; set; }
    [Inject]
    public EarningsClaimService SessionTime { private get; set; }
    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }
    [Inject]
    public IRewardSource Inventory { private get; set; }
    [Inject]
    public CpuBudgetSource Progression { private get; set; }
    [Inject]
    public ICubeList CubeList { private get; set; }
    [Inject]
    public CubeConfig CubeTypeData { private get; set; }
    [Inject]
    public DataServiceFactory DataRequests { get; set; }
    [Inject]
    public MachineLoader Achievements { private get; set; }
    [Inject]
    public GarageSlotPresenter UiEvents { private get; set; }
    [Inject]
    public GarageSlotPresenter NotificationEvents { private get; set; }

    /// <summary>
    /// Subscriptions are made first, then CreateGameEvents builds the handle and starts the
    /// requests whose answers fill it.
    /// </summary>
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        PlayerLevel.OnPlayerLevelChanged(OnPlayerLevelChanged);
        PlayerLevelAdvancement.OnPlayerLevelProgressLoaded(OnPlayerLevelProgressLoaded);
        Progression.AddCpuRatingListener(OnCpuChanged);
        SessionTime.AddLoadListener(OnSessionTimeChanged);
        Achievements.AddOnLoaded(OnMachineLoaded);
        CubeTypeData.SubscribeCubeCountChanged(OnCubeCountChanged);
        UiEvents.SubscribeGarageInitialized(OnGarageInitialized);
        UiEvents.SubscribeNameChanged(OnNameChanged);
        UiEvents.SubscribeBeforeCubesRebuilt(OnBeforeCubesRebuilt);
        UiEvents.SubscribeAfterCubesRebuilt(OnAfterCubesRebuilt);
        CreateGameEvents();
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        PlayerLevel.UnregisterOnPlayerLevelChanged(OnPlayerLevelChanged);
        PlayerLevelAdvancement.RemovePlayerLevelProgressLoaded(OnPlayerLevelProgressLoaded);
        Progression.RemoveCpuRatingListener(OnCpuChanged);
        SessionTime.RemoveLoadListener(OnSessionTimeChanged);
        Achievements.RemoveOnLoaded(OnMachineLoaded);
        CubeTypeData.UnsubscribeCubeCountChanged(OnCubeCountChanged);
        UiEvents.UnsubscribeGarageInitialized(OnGarageInitialized);
        UiEvents.UnsubscribeNameChanged(OnNameChanged);
        UiEvents.UnsubscribeBeforeCubesRebuilt(OnBeforeCubesRebuilt);
        UiEvents.UnsubscribeAfterCubesRebuilt(OnAfterCubesRebuilt);
        // Closes only a handle that creation actually set.
        if (_eventsHandle != IntPtr.Zero)
        {
            OwGameEventsDllWrapper.owgame_events_close(_eventsHandle);
        }
    }

    /// <summary>
    /// Runs from the static field initializer and returns 1 unconditionally.
    /// </summary>
    private static int EnableLogger()
    {
        OwGameEventsDllWrapper.owgame_events_turn_on_logger(StringResolver.ResolveString(1518557980));
        return 1;
    }

    /// <summary>
    /// Builds a key from a name and a size; the sizes used below range from 1 to 1000.
    /// </summary>
    private static OwGameEventsDllWrapper.Key CreateKey(string name, uint size)
    {
        OwGameEventsDllWrapper.Key key = default(OwGameEventsDllWrapper.Key);
        key.Name = name;
        key.Size = size;
        return key;
    }

    private void CreateGameEvents()
    {
        OwGameEventsDllWrapper.Key[] playerKeys =
        {
            CreateKey(StringResolver.ResolveString(1518593180), 32u),
            CreateKey(StringResolver.ResolveString(1518557426), 3u),
            CreateKey(StringResolver.ResolveString(1518557420), 8u),
            CreateKey(StringResolver.ResolveString(1518557403), 10u),
            CreateKey(StringResolver.ResolveString(1518557366), 16u),
            CreateKey(StringResolver.ResolveString(1518557351), 10u),
            CreateKey(StringResolver.ResolveString(1518557335), 32u),
            CreateKey(StringResolver.ResolveString(1518557320), 1000u),
            CreateKey(StringResolver.ResolveString(1518557305), 100u)
        };

        OwGameEventsDllWrapper.Key[] machineKeys =
        {
            CreateKey(StringResolver.ResolveString(1518592753), 20u),
            CreateKey(StringResolver.ResolveString(1518557266), 15u),
            CreateKey(StringResolver.ResolveString(1518557262), 15u),
            CreateKey(StringResolver.ResolveString(1518557240), 6u),
            CreateKey(StringResolver.ResolveString(1518557226), 6u)
        };

        // Rebuilt on every call; a cube ID listed twice would make Add throw.
        _cubeNameKeys = new Dictionary<uint, string>();
        // Sized to the cube list count so the foreach fills each slot in list order, every cube
        // key getting size 10.
        OwGameEventsDllWrapper.Key[] cubeKeys = new OwGameEventsDllWrapper.Key[CubeList.cubeKeys.Count];
        int index = 0;
        foreach (CubeTypeID cube in CubeList.cubeKeys)
        {
            _cubeNameKeys.Add(cube.ID, CubeList.CubeTypeDataOf((CubeTypeID)cube.ID).nameStrKey);
            cubeKeys[index] = CreateKey(_cubeNameKeys[cube.ID], 10u);
            index++;
        }

        OwGameEventsDllWrapper.Key[] statusKeys =
        {
            CreateKey(StringResolver.ResolveString(1518557188), 6u)
        };

        // Each category is disposed when the block ends, so the categories live only for the
        // duration of the create call.
        using (OwGameEventsDllWrapper.OwGameInfoCategory playerCategory = new OwGameEventsDllWrapper.OwGameInfoCategory(StringResolver.ResolveString(1518542895), playerKeys))
        using (OwGameEventsDllWrapper.OwGameInfoCategory machineCategory = new OwGameEventsDllWrapper.OwGameInfoCategory(StringResolver.ResolveString(1518557681), machineKeys))
        using (OwGameEventsDllWrapper.OwGameInfoCategory cubeCategory = new OwGameEventsDllWrapper.OwGameInfoCategory(StringResolver.ResolveString(1518557673), cubeKeys))
        using (OwGameEventsDllWrapper.OwGameInfoCategory statusCategory = new OwGameEventsDllWrapper.OwGameInfoCategory(StringResolver.ResolveString(1518557637), statusKeys))
        {
            OwGameEventsDllWrapper.OwGameInfoCategory[] categories = { playerCategory, machineCategory, cubeCategory, statusCategory };
            // Passes the array with its length, and the new handle comes back through the ref
            // argument.
            OwGameEventsDllWrapper.owgame_events_create(10480u, (uint)categories.Length, categories, ref _eventsHandle);
        }

        // Requests start only once the handle exists, so their answers have somewhere to write.
        RequestInitialData();
    }

    private void RequestInitialData()
    {
        // DataRequests is cast to the factory interface to create the request; a failure goes to
        // OnStringListFailed.
        IServiceRequest stringListRequest = ((IServiceRequestFactory)DataRequests).Create<IStringListRequest>().SetAnswer(new ServiceAnswer<IList<string>>(OnStringListLoaded, OnStringListFailed));
        stringListRequest.Execute();

        // Inventory is cast to the factory interface as well; this request's failures are only
        // logged remotely, while time and user name failures open an error window.
        FriendsListRequest friendsRequest = ((IServiceRequestFactory)Inventory).Create<FriendsListRequest>();
        friendsRequest.SetAnswer(new ServiceAnswer<IList<Friend>>(OnFriendsListLoaded, (ServiceBehaviour behaviour) => RemoteLogger.LogErrorCached(behaviour.errorTitle, behaviour.errorBody, null, null)));
        friendsRequest.ForceRefresh();
        friendsRequest.Execute();

        ServerTimeRequest timeRequest = RequestFactory.Create<ServerTimeRequest>();
        timeRequest.SetAnswer(new ServiceAnswer<DateTime>(OnServerTimeLoaded, OnServerTimeFailed));
        timeRequest.Execute();

        UserNameRequest userNameRequest = RequestFactory.Create<UserNameRequest>();
        userNameRequest.SetAnswer(new ServiceAnswer<string>(OnUserNameLoaded, (ServiceBehaviour behaviour) => ErrorWindow.ShowServiceErrorWindow(behaviour)));
        userNameRequest.Execute();

        // Profile failures are ignored, since OnProfileFailed is empty.
        IExecutable profileRequest = RequestFactory.Create<IExecutable>();
        profileRequest.SetAnswer(new ServiceAnswer<ProfileData>(OnProfileLoaded, OnProfileFailed));
        profileRequest.Execute();

        // The account username is written immediately in its own transaction, while the answers
        // above arrive later.
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        SetInfoKey(StringResolver.ResolveString(1518542895), StringResolver.ResolveString(1518593180), Authentication.User.Instance().Username);
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
    }

    private void OnProfileFailed(ServiceBehaviour behaviour)
    {
    }

    /// <summary>
    /// An invalid profile writes nothing; a valid one writes one of two values into the single
    /// status key depending on IsPremium.
    /// </summary>
    private void OnProfileLoaded(ProfileData profile)
    {
        if (profile.IsValid)
        {
            OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
            if (profile.IsPremium)
            {
                SetInfoKey(StringResolver.ResolveString(1518557637), StringResolver.ResolveString(1518557188), StringResolver.ResolveString(1518557619));
            }
            else
            {
                SetInfoKey(StringResolver.ResolveString(1518557637), StringResolver.ResolveString(1518557188), StringResolver.ResolveString(1518557605));
            }
            OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
        }
    }

    /// <summary>
    /// One name fills a key in the player category and a key in the machine category within a
    /// single transaction.
    /// </summary>
    private void OnNameChanged(string name)
    {
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        SetInfoKey(StringResolver.ResolveString(1518542895), StringResolver.ResolveString(1518557335), name);
        SetInfoKey(StringResolver.ResolveString(1518557681), StringResolver.ResolveString(1518592753), name);
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
    }

    private void OnAfterCubesRebuilt()
    {
        _cubesReady = true;
    }

    private void OnBeforeCubesRebuilt()
    {
        _cubesReady = false;
    }

    /// <summary>
    /// Runs once because it unsubscribes itself at the end; within one transaction it writes only
    /// cubes that have a name key and an owned count above zero, so unowned cubes never get a
    /// value.
    /// </summary>
    private void OnGarageInitialized()
    {
        _cubesReady = true;
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        for (int i = 0; i < CubeList.cubeKeys.Count; i++)
        {
            CubeTypeID cube = CubeList.cubeKeys[i];
            if (_cubeNameKeys.ContainsKey(cube.ID) && CubeTypeData.GetCubeOwned(cube) > 0)
            {
                SetInfoKey(StringResolver.ResolveString(1518557673), _cubeNameKeys[cube.ID], CubeTypeData.GetCubeOwned(cube).ToString());
            }
        }
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
        UiEvents.UnsubscribeGarageInitialized(OnGarageInitialized);
    }

    /// <summary>
    /// Writes only outside a rebuild and only for cubes known at creation; the count goes in as
    /// decimal text, so 5 becomes "5".
    /// </summary>
    private void OnCubeCountChanged(CubeTypeID cube, uint count)
    {
        if (_cubesReady && _cubeNameKeys.ContainsKey(cube.ID))
        {
            OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
            SetInfoKey(StringResolver.ResolveString(1518557673), _cubeNameKeys[cube.ID], count.ToString());
            OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
        }
    }

    /// <summary>
    /// Asks for build data of the loaded machine; the answer arrives in OnMachineDataLoaded or
    /// OnMachineDataFailed.
    /// </summary>
    private void OnMachineLoaded(uint machineId)
    {
        IServiceRequest request = RequestFactory.Create<AchievementRequest, AchievementQuery>(new AchievementQuery(machineId, true)).SetAnswer(new ServiceAnswer<MachineBuildData>(OnMachineDataLoaded, OnMachineDataFailed));
        request.Execute();
    }

    /// <summary>
    /// One-shot: after the first level is written the handler unsubscribes, so later level changes
    /// are not recorded.
    /// </summary>
    private void OnPlayerLevelChanged(uint level)
    {
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        SetInfoKey(StringResolver.ResolveString(1518542895), StringResolver.ResolveString(1518557426), level.ToString());
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
        PlayerLevel.UnregisterOnPlayerLevelChanged(OnPlayerLevelChanged);
    }

    /// <summary>
    /// Also one-shot; float.ToString uses the current culture, so the decimal separator can differ
    /// between machines.
    /// </summary>
    private void OnPlayerLevelProgressLoaded(float progress)
    {
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        SetInfoKey(StringResolver.ResolveString(1518542895), StringResolver.ResolveString(1518557420), progress.ToString());
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
        PlayerLevelAdvancement.RemovePlayerLevelProgressLoaded(OnPlayerLevelProgressLoaded);
    }

    /// <summary>
    /// Not one-shot: every load event rewrites the key with the latest value.
    /// </summary>
    private void OnSessionTimeChanged(long value)
    {
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        SetInfoKey(StringResolver.ResolveString(1518542895), StringResolver.ResolveString(1518557403), value.ToString());
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
    }

    private void OnServerTimeLoaded(DateTime time)
    {
        // Joins day, month, year, hour and minute with underscores and no zero padding, so day 5,
        // month 3, hour 9 and minute 7 give "5_3_<year>_9_7".
        StringBuilder builder = new StringBuilder();
        builder.Append(time.Day);
        builder.Append('_');
        builder.Append(time.Month);
        builder.Append('_');
        builder.Append(time.Year);
        builder.Append('_');
        builder.Append(time.Hour);
        builder.Append('_');
        builder.Append(time.Minute);
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        SetInfoKey(StringResolver.ResolveString(1518542895), StringResolver.ResolveString(1518557366), builder.ToString());
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
    }

    private void OnServerTimeFailed(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowServiceErrorWindow(behaviour);
    }

    private void OnUserNameLoaded(string userName)
    {
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        SetInfoKey(StringResolver.ResolveString(1518542895), StringResolver.ResolveString(1518557351), userName);
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
    }

    /// <summary>
    /// Logs remotely and to the console, where title and body are joined by a resolved separator
    /// string.
    /// </summary>
    private void OnStringListFailed(ServiceBehaviour behaviour)
    {
        RemoteLogger.LogErrorCached(behaviour.errorTitle, behaviour.errorBody, null, null);
        Utility.Console.LogError(behaviour.errorTitle + StringResolver.ResolveString(1518571773) + behaviour.errorBody);
    }

    private void OnMachineDataLoaded(MachineBuildData data)
    {
        // Cost is stored in the field first, then written as text in the same transaction as the
        // two category lists.
        _machineCost = data.Cost;
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        // Both lists are joined into single strings by EnumListToString using the same resolved
        // separator.
        string movementText = StringUtil.EnumListToString<MovementCategory>(StringResolver.ResolveString(1518579841), data.Categories);
        SetInfoKey(StringResolver.ResolveString(1518557681), StringResolver.ResolveString(1518557266), movementText);
        string itemText = StringUtil.EnumListToString<ItemCategory>(StringResolver.ResolveString(1518579841), data.Slot.GetItemCategories());
        SetInfoKey(StringResolver.ResolveString(1518557681), StringResolver.ResolveString(1518557262), itemText);
        SetInfoKey(StringResolver.ResolveString(1518557681), StringResolver.ResolveString(1518557226), _machineCost.ToString());
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
    }

    private void OnMachineDataFailed(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowServiceErrorWindow(behaviour);
    }

    /// <summary>
    /// Not one-shot: each CPU rating change rewrites the machine key.
    /// </summary>
    private void OnCpuChanged(uint cpu)
    {
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        SetInfoKey(StringResolver.ResolveString(1518557681), StringResolver.ResolveString(1518557240), cpu.ToString());
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
    }

    /// <summary>
    /// Every value is escaped first, and the length passed is the escaped string's UTF-16 character
    /// count, so it matches the string actually sent.
    /// </summary>
    private void SetInfoKey(string category, string key, string value)
    {
        string escapedValue = GameObjectResolver.Escape(value);
        OwGameEventsDllWrapper.owgame_events_set_info_key(_eventsHandle, category, key, (uint)escapedValue.Length, escapedValue);
    }
}
