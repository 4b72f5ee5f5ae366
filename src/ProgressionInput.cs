internal struct ProgressionInput
{
    public uint tvs;
    public uint tvt;

    public ProgressionInput(uint level, uint rpEarned)
    {
        tvs = level;
        tvt = rpEarned;
    }
}
