internal struct ProgressionInput
{
    public uint progressLevel;
    public uint earnedRp;

    public ProgressionInput(uint level, uint rpEarned)
    {
        progressLevel = level;
        earnedRp = rpEarned;
    }
}
