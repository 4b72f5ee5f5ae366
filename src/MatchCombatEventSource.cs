internal sealed class MatchCombatEventSource : LocalCombatEventSource
{
}
