internal sealed class AvatarInfo
{
}
