internal enum ChatTargetKind
{
    Mothership,
    Simulation,
    SinglePlayer,
    Platoon,
    Friend
}
