/*
 * Buys a new garage slot. TryPurchase proceeds only when the slot presenter is ready. Purchase
 * shows a loading indicator and sends a GarageSlotRequest. On success it builds an empty slot from
 * the answer, adds and selects it, reapplies its name, saves it, opens the garage and selects
 * machine 0. On failure a service error window is shown with an acknowledgement callback.
 */
using System;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class GaragePurchasePresenter
{
	private global::Mothership.GarageView garageView;

	private GarageSlotPresenter garageState;

	private IServiceRequestFactory requestFactory;

	private global::Mothership.LoadingIconPresenter loadingIcon;

	[Inject]
	internal GarageSlotPresenter GarageState
	{
		private get
		{
			return this.garageState;
		}
		set
		{
			this.garageState = value;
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
	internal global::Mothership.LoadingIconPresenter LoadingIcon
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

	/// <summary>
	/// Sets the view's back-reference, then runs injection on this instance, which fills the three
	/// injected properties used by the purchase methods.
	/// </summary>
	public GaragePurchasePresenter(global::Mothership.GarageView garageView, IContainer container)
	{
		this.garageView = garageView;
		this.garageView.garagePurchase = this;
		container.Inject(this);
	}

	public void TryPurchase()
	{
		if (this.GarageState.IsReadyForInteraction())
		{
			this.Purchase();
		}
	}

	public void Purchase()
	{
		this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518599917));
		GarageSlotRequest b = this.RequestFactory.Create<GarageSlotRequest>();
		b.SetAnswer(new ServiceAnswer<UnlockRecord>(delegate(UnlockRecord answer)
		{
			this.LoadingIcon.NotifyLoadingDone();
			GarageSlotDependency a = new GarageSlotDependency(answer.UnitId);
			a.name = answer.Label;
			// The new slot starts with an empty cube map, zero cubes and no movement categories;
			// its unit id, name and slot come from the answer.
			a.sunkCubes = new System.Collections.Generic.Dictionary<uint, uint>();
			a.numberCubes = 0u;
			a.uniqueSlotId = new UniqueSlotIdentifier(answer.Slot);
			a.movementCategories = new FasterList<MovementCategory>();
			this.GarageState.AddSlot(a);
			this.GarageState.SelectTargetSlot(answer.UnitId);
			this.GarageState.ReapplyCurrentName();
			this.GarageState.SaveActiveSlot();
			this.GarageState.OpenGarage();
			MachineSetup.SelectMachine(0u);
		}, delegate(ServiceBehaviour error)
		{
			ErrorWindow.ShowServiceErrorWindow(error, new Action(this.OnErrorAcknowledged));
			this.LoadingIcon.NotifyLoadingDone();
		}));
		b.Execute();
	}

	private void OnErrorAcknowledged()
	{
		this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518599917));
		this.LoadingIcon.NotifyLoadingDone();
	}
}
