using Svelto.Context;

public sealed class MainSimulationSinglePlayerAIContext : UnityContext<MainSimulationSinglePlayerAI>
{
}
