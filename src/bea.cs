using Svelto.Command;
using Svelto.IoC;

internal sealed class bea : ICommand
{
    private AimState _avatarState;
    private SyncRequestData _customAvatarData;

    [Inject]
    internal AvatarSelectionPresenter AvatarPresenter { private get; set; }

    public ICommand uzx(AimState avatarState, SyncRequestData customAvatarData)
    {
        _avatarState = avatarState;
        _customAvatarData = customAvatarData;
        return this;
    }

    public void Execute()
    {
        AvatarPresenter.ApplyAvatar(_avatarState, _customAvatarData);
    }
}
