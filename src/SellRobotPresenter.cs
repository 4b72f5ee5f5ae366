/*
 * Drives selling a garage robot through a dialog. SetSellDialog hooks the dialog's sell event,
 * ShowSellDialog records the frame id and shows the dialog, and the click sends a uint request for
 * that id. Success and failure both end the loading icon, hide the dialog and reload garage slots,
 * then either switch to the sold id or refresh the view, and save the active slot. A hidden
 * listener on Registry hides the dialog; it is added after injection and removed on framework
 * destruction.
 */
using System;
using Mothership;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class SellRobotPresenter : IDependencyInjectable, IWaitForFrameworkDestruction
{
	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.Registry.AddHiddenListener(new Action(this.CancelCallback));
	}

	public void OnFrameworkDestroyed()
	{
		// A new delegate over the same target and method compares equal, so this removes the one
		// added on injection.
		this.Registry.RemoveHiddenListener(new Action(this.CancelCallback));
	}

	public void SetSellDialog(SellRobotDialog sellRobotDialog)
	{
		// Detaches the previous dialog so it can no longer start a sale; the new dialog is
		// subscribed at once and must not be null.
		if (this.sellRobotDialog != null)
		{
			this.sellRobotDialog.sellSelectedGarageSlotRobot -= this.OnSellRobotClicked;
		}
		this.sellRobotDialog = sellRobotDialog;
		this.sellRobotDialog.sellSelectedGarageSlotRobot += this.OnSellRobotClicked;
	}

	public void ClearSellDialog(SellRobotDialog sellRobotDialog)
	{
		// Clears only when the given dialog is the current one, so a stale dialog cannot detach a
		// newer one.
		if (this.sellRobotDialog == sellRobotDialog)
		{
			this.sellRobotDialog.sellSelectedGarageSlotRobot -= this.OnSellRobotClicked;
			this.sellRobotDialog = null;
		}
	}

	private void CancelCallback()
	{
		this.sellRobotDialog.gameObject.SetActive(false);
	}

	private void OnRobotSold(uint sellPrice)
	{
		this.LoadingIcon.NotifyLoadingDone();
		this.sellRobotDialog.gameObject.SetActive(false);
		Utility.Console.Log("Sold Robot Successfully!  Need to do all the loading crap!");
		this.Blocker.LoadGarageSlotsThen(new Action(this.OnRobotSoldClosedLoading));
	}

	public void ShowSellDialog(uint robotFrameGuid)
	{
		this.frameGuidToSell = robotFrameGuid;
		this.sellRobotDialog.gameObject.SetActive(true);
	}

	private void OnSellRobotClicked()
	{
		this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518548927));
		// The id reset and model clear happen before the request is sent, whatever its outcome.
		this.Blocker.ResetCurrentCrfId();
		this.ProgressControl.ClearMachineModel();
		// Uses the id from the last ShowSellDialog; the answered uint is passed to OnRobotSold as
		// the sell price.
		IUintRequest sellGarageRobot = this.ServiceRequests.Create<IUintRequest, uint>(this.frameGuidToSell);
		sellGarageRobot.SetAnswer(new ServiceAnswer<uint>(new Action<uint>(this.OnRobotSold), delegate(ServiceBehaviour failure)
		{
			this.LoadingIcon.NotifyLoadingDone();
			this.sellRobotDialog.gameObject.SetActive(false);
			ErrorWindow.ShowServiceErrorWindow(failure);
			Utility.Console.Log("Sold Robot Failed!  Need to do all the cleaning up crap!");
			this.Blocker.LoadGarageSlotsThen(new Action(this.OnRobotSoldFailedClosedLoading));
		}));
		sellGarageRobot.Execute();
	}

	private void OnRobotSoldClosedLoading()
	{
		// frameGuidToSell still holds the id of the robot just sold.
		this.Blocker.SwitchSlotAndRefresh(this.frameGuidToSell);
		this.Blocker.SaveActiveSlot();
	}

	private void OnRobotSoldFailedClosedLoading()
	{
		this.Blocker.RefreshGarageView();
		this.Blocker.SaveActiveSlot();
	}

	private SellRobotDialog sellRobotDialog;

	private uint frameGuidToSell;

	[Inject]
	internal IServiceRequestFactory ServiceRequests { private get; set; }

	[Inject]
	internal IGameplayService ProgressControl { private get; set; }

	[Inject]
	internal GarageGuiScreen Registry { private get; set; }

	[Inject]
	internal GarageSlotPresenter Blocker { private get; set; }

	[Inject]
	internal LoadingIconPresenter LoadingIcon { private get; set; }
}
