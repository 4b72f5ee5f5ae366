/*
 * Polls a server for purchase records and applies them to local state. SetSyncing arms a count of
 * polling attempts and shows a loading window; Tick then spends one attempt per 10 seconds by
 * calling HandleURLConnection. That method issues a purchase-list request unless one is already
 * processing. The success callback applies premium, cube and crate results, and any crates start a
 * coroutine that reloads and opens the crate screen, then hands awarded cubes to SaveAccess. The
 * loading window is hidden once the attempt count reaches zero or a request fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Loot;
using Mothership;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Ticker;
using UnityEngine;

internal sealed class PurchaseSyncTicker : ITickable
{
	public void Tick(float deltaSec)
	{
		// The count is the number of polling attempts left; at zero Tick does nothing.
		if (this.purchaseRequestsCount > 0)
		{
			if (this.purchaseCooldownTimer <= 0f)
			{
				// Reset before the attempt so attempts are at least 10 seconds of accumulated
				// deltaSec apart; e.g. after SetSyncing(true) from zero, the first Tick fires at
				// once and the other nine follow about 10 s apart.
				this.purchaseCooldownTimer = 10f;
				this.HandleURLConnection();
				// The attempt is counted even when HandleURLConnection skipped because a request
				// was still processing.
				this.purchaseRequestsCount--;
			}
			else
			{
				this.purchaseCooldownTimer -= deltaSec;
			}
		}
	}

	/// <summary>
	/// Zeroing the timer makes the next Tick attempt immediately. A special request sets 10
	/// attempts only when none are pending, so repeated special calls don't extend a run; a normal
	/// request replaces the count with one attempt.
	/// </summary>
	public void SetSyncing(bool specialRequest)
	{
		this.purchaseCooldownTimer = 0f;
		if (specialRequest)
		{
			if (this.purchaseRequestsCount == 0)
			{
				this.purchaseRequestsCount = 10;
			}
			this.ShowLoadingScreen(StringResolver.ResolveString(1518546959));
		}
		else
		{
			this.ShowLoadingScreen(StringResolver.ResolveString(1518546987));
			this.purchaseRequestsCount = 1;
		}
	}

	/// <summary>
	/// Builds the same request with the same callbacks as HandleURLConnection, but returns it
	/// wrapped in an AsyncTask for the caller to run, without setting purchaseProcessing.
	/// </summary>
	public AsyncTask RequestPurchases()
	{
		IRequestMarker purchaseListRequestService = this.RequestFactory.Create<IRequestMarker>();
		purchaseListRequestService.SetAnswer(new ServiceAnswer<FasterList<PurchaseRequestData>>(new Action<FasterList<PurchaseRequestData>>(this.OnPurchaseListReceived), new Action<ServiceBehaviour>(this.OnPurchaseRequestFailure)));
		return new AsyncTask(purchaseListRequestService as ITask);
	}

	private void HandleURLConnection()
	{
		// The flag is cleared in both the success and failure callbacks, so one outstanding
		// request blocks further ones until it answers.
		if (!this.purchaseProcessing)
		{
			Utility.Console.Log("HandleURLConnection: " + this.purchaseRequestsCount);
			this.purchaseProcessing = true;
			IRequestMarker purchaseListRequestService = this.RequestFactory.Create<IRequestMarker>();
			purchaseListRequestService.SetAnswer(new ServiceAnswer<FasterList<PurchaseRequestData>>(new Action<FasterList<PurchaseRequestData>>(this.OnPurchaseListReceived), new Action<ServiceBehaviour>(this.OnPurchaseRequestFailure)));
			((IServiceRequest)purchaseListRequestService).Execute();
		}
	}

	private void OnPurchaseListReceived(FasterList<PurchaseRequestData> purchaseData)
	{
		Utility.Console.Log("OnPurchaseListReceived: " + this.purchaseRequestsCount);
		// An empty list leaves the attempt count unchanged so polling continues; any non-empty
		// list ends polling by zeroing it.
		if (purchaseData.Count > 0)
		{
			this.purchaseRequestsCount = 0;
			int num = 0;
			Dictionary<string, object> unicodeList = null;
			for (int i = 0; i < purchaseData.Count; i++)
			{
				PurchaseRequestData purchaseRequestData = purchaseData[i];
				switch (purchaseRequestData.ShopItemType)
				{
				case ShopItemType.Premium:
					this.PremiumService.tas(purchaseRequestData.premiumPurchaseResponse);
					break;
				case ShopItemType.Crate:
					// Assigned, not summed, so with several crate entries the last one's
					// totalCrates is used.
					num = (int)purchaseRequestData.totalCrates;
					break;
				case ShopItemType.Cube:
					using (Dictionary<uint, uint>.Enumerator enumerator = purchaseRequestData.newCubeTotals.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							KeyValuePair<uint, uint> keyValuePair = enumerator.Current;
							// Server totals overwrite the local counts instead of adding to them.
							this.CubeInventoryAccess.SetCubeCount(new CubeTypeID(keyValuePair.Key), keyValuePair.Value);
						}
					}
					// Only the last cube entry's awarded map is kept, and it reaches SaveAccess
					// only through the crate path below.
					unicodeList = purchaseRequestData.cubesAwarded;
					break;
				default:
					break;
				}
			}
			if (num > 0)
			{
				this.OpenCrateFromURL(num, unicodeList);
			}
		}
		// Stays visible while a polling run gets empty lists and attempts remain.
		if (this.purchaseRequestsCount == 0)
		{
			this.HideLoadingScreen();
		}
		this.purchaseProcessing = false;
	}

	private void OpenCrateFromURL(int crateCount, Dictionary<string, object> unicodeList)
	{
		MachineSetup.TrackCratesOpened(crateCount);
		TaskRunner.Instance.Run(this.DeferOpenCrates(unicodeList), false);
	}

	/// <summary>
	/// Runs on TaskRunner. Reload failures show an error window whose callback reshows the loading
	/// window.
	/// </summary>
	private IEnumerator DeferOpenCrates(Dictionary<string, object> cubesAwarded)
	{
		int crateCount = 0;
		this.ShowLoadingScreen(StringResolver.ResolveString(1518546987));
		yield return this.CrateAccess.LoadCratesRoutine(new Action<ServiceBehaviour>(delegate(ServiceBehaviour failure)
		{
			ErrorWindow.ShowServiceErrorWindow(failure, new Action(delegate
			{
				this.ShowLoadingScreen(StringResolver.ResolveString(1518546987));
			}));
		}));
		this.HideLoadingScreen();
		IServiceAnswer<List<LootCrate>> crateAnswer = new ServiceAnswer<List<LootCrate>>(new Action<List<LootCrate>>(delegate(List<LootCrate> crates)
		{
			crateCount = crates.Count;
		}), new Action<ServiceBehaviour>(delegate(ServiceBehaviour failure)
		{
			ErrorWindow.ShowServiceErrorWindow(failure, new Action(delegate
			{
				this.ShowLoadingScreen(StringResolver.ResolveString(1518546987));
			}));
		}));
		CrateListRequest crateRequest = this.LootRequestFactory.Create<CrateListRequest, LootCrateRequestData>(new LootCrateRequestData());
		crateRequest.SetAnswer(crateAnswer);
		AsyncTask crateTask = new AsyncTask(crateRequest);
		yield return crateTask;
		// crateCount stays 0 if the list request failed, since only the success callback sets it.
		this.CrateAccess.OpenScreen(crateCount);
		while (this.CrateAccess.IsActive())
		{
			yield return null;
		}
		if (cubesAwarded != null)
		{
			this.SaveAccess.SetAwardedItems(cubesAwarded);
		}
		// This wait runs whether or not awarded items were set, before the progress screen is
		// shown.
		while (this.SaveAccess.IsActive())
		{
			yield return null;
		}
		this.ProgressAccess.ShowCurrentScreen();
		yield return null;
	}

	/// <summary>
	/// The attempt count is left as is, so remaining attempts still run on later Ticks.
	/// </summary>
	private void OnPurchaseRequestFailure(ServiceBehaviour serviceBehavior)
	{
		this.purchaseProcessing = false;
		this.HideLoadingScreen();
		ErrorWindow.ShowServiceErrorWindow(serviceBehavior);
	}

	/// <summary>
	/// The window is built from "LoadingWindow2" once and cached; its text is set only at that
	/// build, and later calls just reactivate it.
	/// </summary>
	private void ShowLoadingScreen(string key)
	{
		if (this._purchaseLoadingWindow == null)
		{
			this._purchaseLoadingWindow = this.GameObjectFactory.Build("LoadingWindow2");
			this._purchaseLoadingWindow.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(key);
		}
		this._purchaseLoadingWindow.gameObject.SetActive(true);
	}

	private void HideLoadingScreen()
	{
		// Unity's object truth test treats a destroyed window like null.
		if (this._purchaseLoadingWindow)
		{
			this._purchaseLoadingWindow.gameObject.SetActive(false);
		}
	}

	private bool purchaseProcessing;

	/// <summary>
	/// 10 for a special sync, 1 for a normal one, 0 once data arrives.
	/// </summary>
	private int purchaseRequestsCount;

	/// <summary>
	/// Seconds until the next attempt; only counts down while attempts remain.
	/// </summary>
	private float purchaseCooldownTimer;

	private GameObject _purchaseLoadingWindow;

	[Inject]
	public IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	public EnemyWaveSystem PremiumService { private get; set; }

	[Inject]
	public IGameObjectFactory GameObjectFactory { private get; set; }

	[Inject]
	public CubeConfig CubeInventoryAccess { private get; set; }

	[Inject]
	public SalvageCrateScreenController CrateAccess { private get; set; }

	[Inject]
	public IServiceRequestFactory LootRequestFactory { private get; set; }

	[Inject]
	internal SaveService SaveAccess { private get; set; }

	[Inject]
	internal GameStateStore ProgressAccess { private get; set; }
}
