/*
 * Requests purchase history with an empty parameter set and turns each entry of the response into
 * a PurchaseRequestData, updating GameCache along the way. Premium entries set the cooldown
 * duration, and cube entries refresh GameCache.mappingTable while reporting how much each total
 * grew. The request also acts as a task: ParseResponse ends by calling Complete, which marks it
 * done, sets progress to 1 and runs the handlers added through OnComplete, all before the parsed
 * list is returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Loot;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Hashtable = ExitGames.Client.Photon.Hashtable;

internal sealed class PurchaseHistoryRequest : QuitOnFailureRequest<FasterList<PurchaseRequestData>>, IServiceRequest, IAbstractTask, ITask, IAnswerOnComplete<FasterList<PurchaseRequestData>>, IRequestMarker
{
	/// <summary>
	/// Synchronized on the instance, unlike OnComplete, which combines handlers without locking.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	private void AddCompletionHandler(Action<bool> handler)
	{
		this.onCompleted = (Action<bool>)Delegate.Combine(this.onCompleted, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	private void RemoveCompletionHandler(Action<bool> handler)
	{
		this.onCompleted = (Action<bool>)Delegate.Remove(this.onCompleted, handler);
	}

	public bool isDone
	{
		get
		{
			return this.done;
		}
	}

	private void SetDone(bool value)
	{
		this.done = value;
	}

	public float progress
	{
		get
		{
			return this.progressValue;
		}
	}

	private void SetProgress(float value)
	{
		this.progressValue = value;
	}

	public PurchaseHistoryRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518565277), 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 81;
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = this.GetOperationCode()
		};
	}

	/// <summary>
	/// Returns this so calls can be chained; a handler added after Complete has already run is not
	/// called for that completion.
	/// </summary>
	public IAbstractTask OnComplete(Action<bool> handler)
	{
		this.onCompleted = (Action<bool>)Delegate.Combine(this.onCompleted, handler);
		return this;
	}

	protected override FasterList<PurchaseRequestData> ParseResponse(OperationResponse response)
	{
		PurchaseRequestData purchaseRequestData;
		FasterList<PurchaseRequestData> fasterList = new FasterList<PurchaseRequestData>();
		Dictionary<string, Hashtable> dictionary = (Dictionary<string, Hashtable>)response.Parameters[88];
		using (Dictionary<string, Hashtable>.Enumerator enumerator = dictionary.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, Hashtable> keyValuePair = enumerator.Current;
				// Enum.Parse throws for a key that names no ShopItemType member, which aborts the
				// whole parse. A parsed type other than Premium, Crate or Cube adds nothing to the
				// list.
				ShopItemType shopItemType = (ShopItemType)((int)Enum.Parse(typeof(ShopItemType), keyValuePair.Key));
				purchaseRequestData = new PurchaseRequestData(shopItemType);
				switch (shopItemType)
				{
				case ShopItemType.Premium:
				{
					Utility.Console.Log(StringResolver.ResolveString(1518565233));
					Hashtable value = keyValuePair.Value;
					// Example: day 1, hours 2, minutes 0, seconds 30 gives a duration of
					// 1.02:00:30.
					int day = Convert.ToInt32(value[(byte)8]);
					int hours = Convert.ToInt32(value[(byte)13]);
					int minutes = Convert.ToInt32(value[(byte)14]);
					int seconds = Convert.ToInt32(value[(byte)15]);
					TimeSpan premiumDuration = new TimeSpan(day, hours, minutes, seconds);
					if (GameCache.sceneData == null)
					{
						GameCache.sceneData = new CooldownData();
					}
					GameCache.sceneData.duration = premiumDuration;
					// A positive duration stamps endTime with the current UTC time; a zero or
					// negative duration resets it to DateTime.MinValue.
					if (premiumDuration.TotalSeconds > 0.0)
					{
						GameCache.sceneData.endTime = DateTime.UtcNow;
					}
					else
					{
						GameCache.sceneData.endTime = DateTime.MinValue;
					}
					purchaseRequestData.premiumPurchaseResponse = new PremiumPurchaseResponse(premiumDuration);
					fasterList.Add(purchaseRequestData);
					break;
				}
				case ShopItemType.Crate:
				{
					Utility.Console.Log(StringResolver.ResolveString(1518565208));
					Hashtable cratesAwarded = keyValuePair.Value;
					// Every entry writes crateType and totalCrates on the same object, which is
					// added to the list once, after the loop.
					using (IEnumerator<DictionaryEntry> crateEnumerator = cratesAwarded.GetEnumerator())
					{
						while (crateEnumerator.MoveNext())
						{
							DictionaryEntry crateEntry = crateEnumerator.Current;
							purchaseRequestData.crateType = (string)crateEntry.Key;
							purchaseRequestData.totalCrates = Convert.ToInt32(crateEntry.Value);
							Utility.Console.Log(StringResolver.ResolveString(1518565157) + purchaseRequestData.crateType + StringResolver.ResolveString(1518565143) + purchaseRequestData.totalCrates);
						}
					}
					fasterList.Add(purchaseRequestData);
					break;
				}
				case ShopItemType.Cube:
				{
					Utility.Console.Log(StringResolver.ResolveString(1518565132));
					Hashtable lootItemIdAmounts = keyValuePair.Value;
					if (GameCache.mappingTable == null)
					{
						GameCache.mappingTable = new Dictionary<uint, uint>();
					}
					Dictionary<uint, uint> newCubeTotals = new Dictionary<uint, uint>();
					Dictionary<string, object> cubesAwarded = new Dictionary<string, object>();
					using (IEnumerator<DictionaryEntry> cubeEnumerator = lootItemIdAmounts.GetEnumerator())
					{
						while (cubeEnumerator.MoveNext())
						{
							DictionaryEntry dictionaryEntry = cubeEnumerator.Current;
							// Keys are hexadecimal strings, e.g. "FF" parses to 255; a non-hex key
							// throws FormatException.
							uint cubeId = Convert.ToUInt32((string)dictionaryEntry.Key, 16);
							uint total = Convert.ToUInt32(dictionaryEntry.Value);
							// The awarded amount is the difference from the previously cached
							// total: a cached 5 and a new total of 8 give 3. An id that is not
							// cached yet counts its whole total.
							if (GameCache.mappingTable.ContainsKey(cubeId))
							{
								cubesAwarded[(string)dictionaryEntry.Key] = (object)(total - GameCache.mappingTable[cubeId]);
							}
							else
							{
								cubesAwarded[(string)dictionaryEntry.Key] = (object)total;
							}
							// Updating the cache here makes the next response compute its
							// difference against this total.
							GameCache.mappingTable[cubeId] = total;
							newCubeTotals[cubeId] = total;
						}
					}
					purchaseRequestData.newCubeTotals = newCubeTotals;
					purchaseRequestData.cubesAwarded = cubesAwarded;
					fasterList.Add(purchaseRequestData);
					break;
				}
				}
			}
		}
		// Handlers run here, inside parsing, before the caller receives the list.
		this.Complete();
		return fasterList;
	}

	private void Complete()
	{
		this.SetDone(true);
		this.SetProgress(1f);
		if (this.onCompleted != null)
		{
			this.onCompleted(true);
		}
	}

	private Action<bool> onCompleted;

	private bool done;

	private float progressValue;
}
