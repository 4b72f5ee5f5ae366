/*
 * Svelto component run on a world switch, with fade, priority and duration.
 */
using Svelto.ES.Legacy;

public interface IRunOnWorldSwitching : IComponent
{
	//-- Properties
	bool FadeIn { get; }
	int Priority { get; }
	float Duration { get; }

	//-- Methods
	void Execute(WorldSwitchMode worldSwitchMode);
}
