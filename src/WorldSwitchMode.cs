/// <summary>
/// World modes to switch between, from BuildMode at 0 through SimulationSP at 3.
/// </summary>
public enum WorldSwitchMode
{
	BuildMode,
	Mothership,
	SimulationMP,
	SimulationSP
};
