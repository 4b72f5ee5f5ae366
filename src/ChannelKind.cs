internal enum ChannelKind
{
    Custom,
    Loadout,
    CubeTutorialSceneProgressionEvent
}
