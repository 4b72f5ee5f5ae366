internal sealed class MatchEffectsPool : EffectsPool
{
}
