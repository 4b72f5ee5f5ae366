internal sealed class ProfileSaveData : ISaveData
{
    private readonly IProfile _profile;

    public ProfileSaveData(IProfile profile)
    {
        _profile = profile;
    }
}
