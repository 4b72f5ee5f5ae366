internal enum LaneKind
{
    top,
    mid,
    bot
}
