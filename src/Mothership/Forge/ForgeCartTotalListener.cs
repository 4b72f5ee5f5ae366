/*
 * Shows the cart total from each CartTotalMessage in the ForgeCartTotalWidget label, and colours
 * it by whether ForgeCart reports the cart as over the player's balance. Messages that arrive
 * before injection are dropped through _isReady, since forgeCart is not set until then.
 */
using UnityEngine;
using Svelto.IoC;
using Svelto.SignalChain;
using System.Globalization;

using Mothership;

namespace Mothership.Forge
{
	public sealed class ForgeCartTotalListener : MonoBehaviour, IDependencyInjectable, IChainListener
	{
		ForgeCartTotalWidget _cartTotalWidget;
		private bool _isReady;
		
		[Inject]
		internal ForgeCart forgeCart { private get; set; }
		
		void Awake()
		{	
			_cartTotalWidget = GetComponent<ForgeCartTotalWidget>();
			_cartTotalWidget.totalRobits.text = "0";
		}

		public void OnDependenciesInjected()
		{
			_isReady = true;
		}

		public void Listen(object message)
		{
			if (!_isReady)
				return;
			
		    if(message is CartTotalMessage )
		    {
                CartTotalMessage cartTotalMessage = message as CartTotalMessage;
                HandleForgeCartTotalChangedMessage(cartTotalMessage.total);
		    }   
		}
		
		void HandleForgeCartTotalChangedMessage(long newTotal)
        {
			// The format puts commas between thousands, so 1234567 becomes "1,234,567". The final
			// 0 makes a zero total print as "0" instead of an empty string.
			_cartTotalWidget.totalRobits.text = newTotal.ToString("#,###,###,##0", CultureInfo.InvariantCulture);

			// The colour is set inside the callback, so it can change after the text has been
			// updated.
			forgeCart.IsOverRobitsBalance(over =>
			{
				if(over)
					ColouriseLabel(true);
				else
					ColouriseLabel(false);
			});
		}
		
		void ColouriseLabel(bool over)
		{
			_cartTotalWidget.OverBalance(over);	
		}
	}
}
