/*
 * Keeps a list of owned activable item keys in step with the game. The list is replaced from a
 * service response when a machine loads, and keys are added or removed as inventory items come and
 * go. When the loadout order changes, the list is rebuilt in button order. Listeners are
 * registered in OnDependenciesInjected and unregistered in OnFrameworkDestroyed. Item events are
 * ignored while ownedItems is still null, that is, before the first successful load.
 */
using System;
using Mothership;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class LoadoutController : IDependencyInjectable, IWaitForFrameworkDestruction
{
	/// <summary>
	/// Null until the first successful response in OnMachineLoaded, and replaced as a whole by
	/// every later response.
	/// </summary>
	private SlotIndexList ownedItems;

	private InventoryPresenter loadoutService;

	private IGameplayService inventoryService;

	private IServiceRequestFactory requestFactory;

	private MachineLoader weaponSelectionService;

	private ParticleFactory weaponReorderService;

	private ItemCountTracker itemKeyResolver;

	private LoadingIconPresenter loadingIcon;

	/// <summary>
	/// Every [Inject] property has an internal setter for the container and a private getter. The
	/// services used in OnDependenciesInjected must be set before it runs.
	/// </summary>
	[Inject]
	internal InventoryPresenter LoadoutService
	{
		private get
		{
			return this.loadoutService;
		}
		set
		{
			this.loadoutService = value;
		}
	}

	[Inject]
	internal IGameplayService InventoryService
	{
		private get
		{
			return this.inventoryService;
		}
		set
		{
			this.inventoryService = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	[Inject]
	internal MachineLoader WeaponSelectionService
	{
		private get
		{
			return this.weaponSelectionService;
		}
		set
		{
			this.weaponSelectionService = value;
		}
	}

	[Inject]
	internal ParticleFactory WeaponReorderService
	{
		private get
		{
			return this.weaponReorderService;
		}
		set
		{
			this.weaponReorderService = value;
		}
	}

	[Inject]
	internal ItemCountTracker ItemKeyResolver
	{
		private get
		{
			return this.itemKeyResolver;
		}
		set
		{
			this.itemKeyResolver = value;
		}
	}

	[Inject]
	internal LoadingIconPresenter LoadingIcon
	{
		private get
		{
			return this.loadingIcon;
		}
		set
		{
			this.loadingIcon = value;
		}
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.WeaponSelectionService.AddOnLoaded(new Action<uint>(this.OnMachineLoaded));
		this.LoadoutService.AddOrderChangedListener(new Action<WeaponReorderButton[]>(this.OnWeaponOrderChanged));
		this.LoadoutService.AddItemSelectedListener(delegate(int key)
		{
			// A key of 0 is dropped instead of being passed on as the selected item.
			if (key != 0)
			{
				this.InventoryService.SetSelectedItemKey(key);
			}
		});
		this.InventoryService.AddItemAddedListener(new Action<InventoryItem>(this.OnItemAdded));
		this.InventoryService.AddItemRemovedListener(new Action<InventoryItem>(this.OnItemRemoved));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// Each removal builds a new delegate. Delegate equality compares target and method, so it
		// matches the handler that was added earlier.
		this.WeaponSelectionService.RemoveOnLoaded(new Action<uint>(this.OnMachineLoaded));
		this.LoadoutService.RemoveOrderChangedListener(new Action<WeaponReorderButton[]>(this.OnWeaponOrderChanged));
		this.InventoryService.RemoveItemAddedListener(new Action<InventoryItem>(this.OnItemAdded));
		this.InventoryService.RemoveItemRemovedListener(new Action<InventoryItem>(this.OnItemRemoved));
	}

	public SlotIndexList GetOwnedItems()
	{
		return this.ownedItems;
	}

	private void OnMachineLoaded(uint slotId)
	{
		// Shows the loading message and then sends a request for slotId. On success it hides the
		// message and stores result.Slot as the owned list. On failure it hides the message and
		// opens an error window whose callback shows the loading message again.
		this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518546149));
		IServiceRequest serviceRequest = this.RequestFactory.Create<AchievementRequest, AchievementQuery>(new AchievementQuery(slotId, true)).SetAnswer(new ServiceAnswer<MachineBuildData>(delegate(MachineBuildData result)
		{
			this.LoadingIcon.NotifyLoadingDone();
			this.ownedItems = result.Slot;
		}, delegate(ServiceBehaviour behaviour)
		{
			this.LoadingIcon.NotifyLoadingDone();
			ErrorWindow.ShowServiceErrorWindow(behaviour, delegate
			{
				this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518546149));
			});
		}));
		serviceRequest.Execute();
	}

	private void OnItemAdded(InventoryItem petitionArguments)
	{
		PersistentCubeData cubeData = petitionArguments.GetPartCubeData();
		ItemDescriptor itemDescriptor = cubeData.itemDescriptor;
		// Only activable items count. Their button is unlocked only when the descriptor is not
		// already in the list, and the key is added in either case.
		if (itemDescriptor != null && itemDescriptor.isActivable && this.ownedItems != null)
		{
			int num = ItemDescriptorKey.GenerateKey(itemDescriptor);
			if (!this.ownedItems.Contains(itemDescriptor))
			{
				this.LoadoutService.UnlockItemButton(num);
			}
			this.ownedItems.AddSlotKey(num);
		}
	}

	private void OnItemRemoved(InventoryItem petitionArguments)
	{
		PersistentCubeData cubeData = petitionArguments.GetPartCubeData();
		ItemDescriptor itemDescriptor = cubeData.itemDescriptor;
		if (itemDescriptor != null && itemDescriptor.isActivable && this.ownedItems != null)
		{
			// The key is removed only when GetItemCount returns 0, so while another copy of the
			// same item is still counted the key stays.
			uint num = this.ItemKeyResolver.GetItemCount(itemDescriptor);
			if (num == 0u)
			{
				int key = ItemDescriptorKey.GenerateKey(itemDescriptor);
				this.ownedItems.RemoveSlotKey(key);
			}
		}
	}

	private void OnWeaponOrderChanged(WeaponReorderButton[] orderedIndices)
	{
		// Rebuilds the list in button order and skips Locked buttons. For example, buttons [A
		// unlocked, B locked, C unlocked] give [A, C].
		this.ownedItems.Clear();
		for (int i = 0; i < orderedIndices.Length; i++)
		{
			WeaponReorderButton weaponReorderButton = orderedIndices[i];
			if (weaponReorderButton.buttonState != WeaponReorderButton.ReorderButtonState.Locked)
			{
				int num = weaponReorderButton.itemDescriptorKey;
				this.ownedItems.AddSlotKey(num);
			}
		}
		this.WeaponReorderService.abkq(null);
	}
}
