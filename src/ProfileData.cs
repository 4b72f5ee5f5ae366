internal sealed class ProfileData
{
    public readonly bool IsPremium;
    public readonly bool IsValid;

    public ProfileData(bool isPremium, bool isValid)
    {
        IsPremium = isPremium;
        IsValid = isValid;
    }
}
