/*
 * Command whose Execute starts a transition on the injected TransitionService; the service must be
 * injected before Execute runs.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class TransitionCommand : ICommand
{
	private TransitionService transition;

	[Inject]
	public TransitionService Transition
	{
		private get
		{
			return this.transition;
		}
		set
		{
			this.transition = value;
		}
	}

	public void Execute()
	{
		this.Transition.StartTransition();
	}
}
