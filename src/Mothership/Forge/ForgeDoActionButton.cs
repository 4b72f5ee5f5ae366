/*
 * A button that, on click, sends a ForgeActionMessage with its inspector-chosen action type up the
 * hierarchy. OnClick uses the signal created in Start.
 */
using UnityEngine;
using Svelto.SignalChain;

namespace Mothership.Forge
{
	public sealed class ForgeDoActionButton : MonoBehaviour
	{
		public ForgeActionType actionType;
		BubbleSignal<IChainRoot> _bubbleSignal;
		
		void Start()
		{
			_bubbleSignal = new BubbleSignal<IChainRoot>(transform);
		}
	
		public void OnClick()
		{
			var msg = new ForgeActionMessage {type = actionType };
			_bubbleSignal.Dispatch<ForgeActionMessage > (msg);
		}
	}
}
