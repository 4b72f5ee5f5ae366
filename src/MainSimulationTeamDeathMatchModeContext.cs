using Svelto.Context;

public sealed class MainSimulationTeamDeathMatchModeContext : UnityContext<MainSimulationTeamDeathMatchMode>
{
}
