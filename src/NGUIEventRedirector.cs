/*
 * Forwards NGUI PlayMaker button clicks from the signal chain to the injected bridge as
 * ButtonClick triggers.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

internal sealed class NGUIEventRedirector : MonoBehaviour, IChainListener, IChainRoot
{
	[Inject]
	internal IDamageModel playMakerStateMachineBridge { private get; set; }

	void IChainListener.Listen(object chainedEvent)
	{
		// Chained events of any other type are ignored. The broadcaster's eventName is the name of
		// the event that gets sent.
		if (chainedEvent is UIPlayMakerButtonClickBroadcaster)
		{
			UIPlayMakerButtonClickBroadcaster uiplayMakerButtonClickBroadcaster = chainedEvent as UIPlayMakerButtonClickBroadcaster;
			this.playMakerStateMachineBridge.SendEvent(ActionTrigger.ButtonClick, uiplayMakerButtonClickBroadcaster.eventName);
		}
	}
}
