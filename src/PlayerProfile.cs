internal sealed class PlayerProfile : IProfile
{
}
