internal static class MachineSetup
{
    public static void Initialise(object machineData)
    {
        Record(nameof(Initialise), machineData);
    }

    public static void SetLoginSucceededParameters(string buildNumber, string userName)
    {
        Record(nameof(SetLoginSucceededParameters), buildNumber + ":" + userName);
    }

    public static void SetStaticUserMetrics(bool facebookEnabled)
    {
        Record(nameof(SetStaticUserMetrics), facebookEnabled);
    }

    public static void ReportRoundProgress(string gameModeName, int round, int killRatio)
    {
        Record(nameof(ReportRoundProgress), gameModeName + ":" + round + ":" + killRatio);
    }

    public static void ReportAveragePing(float averagePing)
    {
        Record(nameof(ReportAveragePing), averagePing);
    }

    public static void OnLocalMachineSpawned()
    {
        Record(nameof(OnLocalMachineSpawned), string.Empty);
    }

    public static void SelectMachine(uint slot)
    {
        Record(nameof(SelectMachine), slot);
    }

    public static void TrackLevelUp(int level)
    {
        Record(nameof(TrackLevelUp), level);
    }

    public static void gti()
    {
        Record(nameof(gti), string.Empty);
    }

    public static void TrackFirstMovementInput()
    {
        Record(nameof(TrackFirstMovementInput), string.Empty);
    }

    public static void TrackEnteredMothership()
    {
        Record(nameof(TrackEnteredMothership), string.Empty);
    }

    public static void TrackSwitchingToSimulation()
    {
        Record(nameof(TrackSwitchingToSimulation), string.Empty);
    }

    public static void TrackEnteredLevel(string levelName)
    {
        Record(nameof(TrackEnteredLevel), levelName);
    }

    public static void TrackLeavingLevel(string levelName)
    {
        Record(nameof(TrackLeavingLevel), levelName);
    }

    public static void TrackLeagueStars(int league, int stars)
    {
        Record(nameof(TrackLeagueStars), league + ":" + stars);
    }

    public static void TrackGarageSlotActivated()
    {
        Record(nameof(TrackGarageSlotActivated), string.Empty);
    }

    public static void TrackFriendInviteSent()
    {
        Record(nameof(TrackFriendInviteSent), string.Empty);
    }

    public static void gut()
    {
        Record(nameof(gut), string.Empty);
    }

    public static void TrackFriendInviteDeclined()
    {
        Record(nameof(TrackFriendInviteDeclined), string.Empty);
    }

    public static void TrackFriendRemoved()
    {
        Record(nameof(TrackFriendRemoved), string.Empty);
    }

    public static void TrackPlatoonSize(int count)
    {
        Record(nameof(TrackPlatoonSize), count);
    }

    public static void TrackFriendCount(int count)
    {
        Record(nameof(TrackFriendCount), count);
    }

    public static void TrackGameResult(string gameMode, int value)
    {
        Record(nameof(TrackGameResult), gameMode + ":" + value);
    }

    public static void TrackMovementCategory(string category)
    {
        Record(nameof(TrackMovementCategory), category);
    }

    public static void TrackCratesOpened(int crateCount)
    {
        Record(nameof(TrackCratesOpened), crateCount);
    }

    public static void TrackPlayerLevel(uint playerLevel)
    {
        Record(nameof(TrackPlayerLevel), playerLevel);
    }

    public static void TrackSessionMinutes(string gameMode, int minutes)
    {
        Record(nameof(TrackSessionMinutes), gameMode + ":" + minutes);
    }

    public static void gwc(string gameMode)
    {
        Record(nameof(gwc), gameMode);
    }

    private static void Record(string eventName, object value)
    {
        Utility.Console.Log(eventName + ":" + value);
    }
}
