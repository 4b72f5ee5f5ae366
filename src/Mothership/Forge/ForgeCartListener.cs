/*
 * Reacts to forge cart messages arriving through the signal chain: confirm-dialog steps, emptying
 * the cart, and add or remove requests, each applied through the injected ForgeCart and redrawn by
 * the ForgeCartLayout on the same GameObject. After a change it sends a CartTotalMessage carrying
 * forgeCart.totalRobits up the hierarchy, so total displays can refresh. OnDependenciesInjected
 * must run before any message is handled, because it creates the bubble signal, finds the layout
 * and subscribes to balance loads. OnFrameworkDestroyed removes that subscription.
 */
using UnityEngine;
using Svelto.Context;
using Svelto.IoC;
using Svelto.SignalChain;

using Mothership;

namespace Mothership.Forge
{
	public sealed class ForgeCartListener : MonoBehaviour, IDependencyInjectable, IWaitForFrameworkDestruction, IChainListener
	{
		private ForgeCartLayout _cartLayout;
		private BubbleSignal<IChainRoot> _bubbleSignal;
		
		[Inject]
		internal ForgeCart forgeCart { private get; set; }

		[Inject]
		internal EarningsClaimService robitsTracker { private get; set; }

		void Start()
		{
		}
		
		/// <summary>
		/// Each message type is tested with its own if rather than else-if, so a message matching
		/// several checks would run every matching branch.
		/// </summary>
		public void Listen(object message)
		{
			if (message is ForgeActionMessage)
			{
				ForgeActionMessage msg = message as ForgeActionMessage;

				if (msg.type == ForgeActionType.ForgeItemsInitiate)
				{
					forgeCart.PopulateConfirmBuilderItemsPurchaseDialog();
				}

				if(msg.type == ForgeActionType.ForgeItemsConfirmed)
				{
					// The confirm dialog closes before the purchase starts. The layout refresh and
					// both messages wait for PurchaseItems to call back, so they show the cart
					// after the purchase.
					_cartLayout.CloseForgeConfirmDialog();
					forgeCart.PurchaseItems (
						callback: () =>
						{
							_cartLayout.UpdateCartLayout();
			
							var msg2 = new CartUpdatedMessage();
							_bubbleSignal.Dispatch<CartUpdatedMessage>(msg2);

							var msg3 = new CartTotalMessage {total = forgeCart.totalRobits};
							_bubbleSignal.Dispatch<CartTotalMessage>(msg3);
			
						});
				}

				if(msg.type == ForgeActionType.RemoveAllItemsInitiated)
				{
					forgeCart.PopulateConfirmEmptyCartDialog();
				}

				if(msg.type == ForgeActionType.RemoveAllItemsConfirmed)
				{
					// Items are removed before the layout update so that the redraw and the total
					// that follows both see the empty cart.
					forgeCart.RemoveAllItemsFromCart();
					
					_cartLayout.UpdateCartLayout();
					_cartLayout.CloseForgeConfirmEmptyCart();
					
					var msg3 = new CartTotalMessage {total = forgeCart.totalRobits};
					_bubbleSignal.Dispatch<CartTotalMessage>(msg3);
				}
				
			}

			if (message is AddCubesToCartMessage)
			{
				AddCubesToCartMessage cubesMsg = message as AddCubesToCartMessage;
				OnAddCubesToCartButton(cubesMsg);

				// This total is sent as soon as OnAddCubesToCartButton returns. When the balance
				// load answers later, the item is added after this message has gone out.
				var msg = new CartTotalMessage {total = forgeCart.totalRobits};
				_bubbleSignal.Dispatch<CartTotalMessage>(msg);
			}
			
			if (message is RemoveCubesFromCartMessage)
			{
				RemoveCubesFromCartMessage removeCubesMsg = message as RemoveCubesFromCartMessage;
				OnRemoveCubesFromCartButton(removeCubesMsg);
				
				var msg = new CartTotalMessage {total = forgeCart.totalRobits};
				_bubbleSignal.Dispatch<CartTotalMessage>(msg);
			}
		}

		void OnRemoveCubesFromCartButton(RemoveCubesFromCartMessage removeMessage)
		{
			forgeCart.RemoveItemFromCart(removeMessage.productId, removeMessage.itemCode);
			Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIRemoveFromBasket));
			_cartLayout.UpdateCartLayout();
		}
		
		/// <summary>
		/// The item is added only if CanAddToCart passes and its price fits the freshly loaded
		/// balance. Otherwise Warning gets the shortfall: a price of 500 with a balance of 350
		/// gives Warning(150).
		/// </summary>
		void OnAddCubesToCartButton(AddCubesToCartMessage message)
		{
			if(forgeCart.CanAddToCart(message))
			{
				long itemPrice = forgeCart.GetItemCost(message.productId, message.itemCode);

				robitsTracker.Load((balance) =>
				{
					if(itemPrice <= balance)
					{
						forgeCart.AddItemToCart(message.productId,message.itemCode);
						_cartLayout.UpdateCartLayout();
						Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIAddToBasket));
					}
					else
					{
						forgeCart.Warning(itemPrice - balance);
						Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
					}
				});
			}
		}

		public void OnFrameworkDestroyed ()
		{
			robitsTracker.RemoveLoadListener(OnRobitsChanged);
		}

		public void OnDependenciesInjected()
		{
			// Signals start from this object's transform and go up the hierarchy to an IChainRoot.
			_bubbleSignal = new BubbleSignal<IChainRoot>(transform );
			_cartLayout = GetComponent<ForgeCartLayout>();

			robitsTracker.AddLoadListener(OnRobitsChanged);
		}

		/// <summary>
		/// The new balance itself is not used. The current cart total is sent again so that
		/// listeners can recheck whether the cart is over the balance.
		/// </summary>
		void OnRobitsChanged(long newBalance)
		{
			var cartTotalChangedMessage = new CartTotalMessage { total = forgeCart.totalRobits};
			_bubbleSignal.Dispatch<CartTotalMessage>(cartTotalChangedMessage);
		}
	}
}
