using System;
using Mothership;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class LoadoutController : IDependencyInjectable, IWaitForFrameworkDestruction
{
	private SlotIndexList ownedItems;

	private InventoryPresenter loadoutService;

	private IGameplayService inventoryService;

	private IServiceRequestFactory requestFactory;

	private MachineLoader weaponSelectionService;

	private ParticleFactory weaponReorderService;

	private ItemCountTracker itemKeyResolver;

	private LoadingIconPresenter loadingIcon;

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
		this.LoadoutService.lgz(new Action<WeaponReorderButton[]>(this.OnWeaponOrderChanged));
		this.LoadoutService.lhb(delegate(int key)
		{
			if (key != 0)
			{
				this.InventoryService.__ncb98810fb3c1401aac1f4f01(key);
			}
		});
		this.InventoryService.__nfe594ee730435bd4e477bf9b(new Action<InventoryItem>(this.OnItemAdded));
		this.InventoryService.__n20224c85fedeee44d9a33f3d(new Action<InventoryItem>(this.OnItemRemoved));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.WeaponSelectionService.RemoveOnLoaded(new Action<uint>(this.OnMachineLoaded));
		this.LoadoutService.lha(new Action<WeaponReorderButton[]>(this.OnWeaponOrderChanged));
		this.InventoryService.__n0a87e38af1b57e459d68f4a1(new Action<InventoryItem>(this.OnItemAdded));
		this.InventoryService.__n435875a451abf56215c52f4b(new Action<InventoryItem>(this.OnItemRemoved));
	}

	public SlotIndexList GetOwnedItems()
	{
		return this.ownedItems;
	}

	private void OnMachineLoaded(uint slotId)
	{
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
		PersistentCubeData cubeData = petitionArguments.fxb();
		ItemDescriptor itemDescriptor = cubeData.itemDescriptor;
		if (itemDescriptor != null && itemDescriptor.isActivable && this.ownedItems != null)
		{
			int num = ItemDescriptorKey.GenerateKey(itemDescriptor);
			if (!this.ownedItems.Contains(itemDescriptor))
			{
				this.LoadoutService.lhl(num);
			}
			this.ownedItems.tvu(num);
		}
	}

	private void OnItemRemoved(InventoryItem petitionArguments)
	{
		PersistentCubeData cubeData = petitionArguments.fxb();
		ItemDescriptor itemDescriptor = cubeData.itemDescriptor;
		if (itemDescriptor != null && itemDescriptor.isActivable && this.ownedItems != null)
		{
			uint num = this.ItemKeyResolver.GetItemCount(itemDescriptor);
			if (num == 0u)
			{
				int key = ItemDescriptorKey.GenerateKey(itemDescriptor);
				this.ownedItems.tvv(key);
			}
		}
	}

	private void OnWeaponOrderChanged(WeaponReorderButton[] orderedIndices)
	{
		this.ownedItems.Clear();
		for (int i = 0; i < orderedIndices.Length; i++)
		{
			WeaponReorderButton weaponReorderButton = orderedIndices[i];
			if (weaponReorderButton.buttonState != WeaponReorderButton.cjv.Locked)
			{
				int num = weaponReorderButton.itemDescriptorKey;
				this.ownedItems.tvu(num);
			}
		}
		this.WeaponReorderService.abkq(null);
	}
}
