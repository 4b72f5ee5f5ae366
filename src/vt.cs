using ABTesting;
using ExitGames.Client.Photon;

internal sealed class vt : QuitOnFailureRequest<(int buildNumber, TestInfo testInfo)>, iv
{
    private const byte BuildNumberParameterCode = 1;
    private const byte TestGroupParameterCode = 2;
    private const byte ActiveTestNameParameterCode = 3;

    public vt() : base(StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.Error), StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.UnknownError), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return 103;
    }

    protected override (int buildNumber, TestInfo testInfo) ParseResponse(OperationResponse response)
    {
        int buildNumber = (int)response.Parameters[BuildNumberParameterCode];
        int testGroup = (int)response.Parameters[TestGroupParameterCode];
        string activeTestName = (string)response.Parameters[ActiveTestNameParameterCode];
        return (buildNumber, new TestInfo(testGroup, activeTestName));
    }
}
