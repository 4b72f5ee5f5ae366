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

    public static void gtk()
    {
        Record(nameof(gtk), string.Empty);
    }

    public static void gte()
    {
        Record(nameof(gte), string.Empty);
    }

    public static void gtf()
    {
        Record(nameof(gtf), string.Empty);
    }

    public static void gtg(string levelName)
    {
        Record(nameof(gtg), levelName);
    }

    public static void gth(string levelName)
    {
        Record(nameof(gth), levelName);
    }

    public static void gtx(int league, int stars)
    {
        Record(nameof(gtx), league + ":" + stars);
    }

    public static void guo()
    {
        Record(nameof(guo), string.Empty);
    }

    public static void gus()
    {
        Record(nameof(gus), string.Empty);
    }

    public static void gut()
    {
        Record(nameof(gut), string.Empty);
    }

    public static void guu()
    {
        Record(nameof(guu), string.Empty);
    }

    public static void guv()
    {
        Record(nameof(guv), string.Empty);
    }

    public static void gvd(int count)
    {
        Record(nameof(gvd), count);
    }

    public static void gvf(int count)
    {
        Record(nameof(gvf), count);
    }

    public static void gvh(string gameMode, int value)
    {
        Record(nameof(gvh), gameMode + ":" + value);
    }

    public static void gvi(string category)
    {
        Record(nameof(gvi), category);
    }

    public static void gvr(int crateCount)
    {
        Record(nameof(gvr), crateCount);
    }

    public static void gvs(uint playerLevel)
    {
        Record(nameof(gvs), playerLevel);
    }

    public static void gvt(string gameMode, int minutes)
    {
        Record(nameof(gvt), gameMode + ":" + minutes);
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
