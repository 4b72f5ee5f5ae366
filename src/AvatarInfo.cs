internal sealed class AvatarInfo
{
    public readonly AimState selection;
    public readonly SyncRequestData customAvatarData;

    public AvatarInfo(AimState selection, SyncRequestData customAvatarData)
    {
        this.selection = selection;
        this.customAvatarData = customAvatarData;
    }
}
