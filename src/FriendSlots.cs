/*
 * Keeps a fixed table of three friend slots and the chat channels tied to them, filling slots
 * either on a local request or when a friend acceptance arrives over the message bus. ReserveSlot
 * places a name, sends a friend request service call, and on its answer parks a callback in
 * pendingRequests; a later FriendResponse message runs and removes that callback, which creates
 * the channel on success. AddFriendToSlot does the same placement for incoming acceptances and
 * reports the outcome back through a result request. OnDependenciesInjected must run before any of
 * this, so that the bus and its listeners exist.
 */
using Svelto.Command;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal sealed class FriendSlots : IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction
{
	public FriendSlots()
	{
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
        // The bus comes from the injected factory, so this has to run after injection.
        // FriendAccepted feeds AddFriendToSlot, FriendResponse completes a request parked by
        // RegisterPendingRequest, and FriendRemoved clears a slot.
        messageBus = this.MessageBusFactory.Create();
        ((IMessageListener)messageBus).Subscribe<FriendAccepted,string>( AddFriendToSlot );
        ((IResponseListener)messageBus).Register<FriendResponse, string, FriendSlots.SlotResult>( (string friendName , FriendSlots.SlotResult result) =>
        {
            // Runs the callback parked for this name and then drops it, so each response completes
            // one reservation. The dictionary indexer throws KeyNotFoundException if nothing is
            // parked under the name.
            pendingRequests[friendName](result);
            pendingRequests.Remove(friendName);
        });        
        ((IMessageListener)messageBus).Subscribe<FriendRemoved,string>( OnFriendRemoved );
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// Stops the bus created in OnDependenciesInjected when the framework is torn down.
		messageBus.Shutdown();
	}

	[Inject]
	internal global::DataServiceFactory ServiceRequestFactory
	{
		private get
		{
			return serviceRequestFactory;
		}
		set
		{
			serviceRequestFactory = value;
		}
	}

	[Inject]
	internal global::ChatPresenterBase FriendsService
	{
		private get
		{
			return friendsService;
		}
		set
		{
			friendsService = value;
		}
	}

	[Inject]
	internal global::IRobotCommander MessageBusFactory
	{
		private get
		{
			return messageBusFactory;
		}
		set
		{
			messageBusFactory = value;
		}
	}

    /// <summary>
    /// Holds callbacks keyed by friend name. An entry is added when the friend request service
    /// answers and removed when the matching FriendResponse arrives. Dictionary.Add throws if a
    /// name is added again while its first entry is still waiting.
    /// </summary>
    readonly Dictionary<string,Action<SlotResult>> pendingRequests = new Dictionary<string, Action<SlotResult>>();

    /// <summary>
    /// This table is static, so its three entries are shared by every instance and outlive any one
    /// of them. A null entry is a free slot, and the size matches the limit of 3 that ReserveSlot
    /// and AddFriendToSlot check.
    /// </summary>
    private static Slot[] slots = new Slot[]
    {
       null
	,null
    , null
    };

    private string GetUsername()
    {
        return Authentication.User.Instance().Username;
    }

    /// <summary>
    /// Reports through onResult either at once (the name already has an entry, or the table is
    /// full) or later, after the service answer and the FriendResponse message. Example: with two
    /// different names both occupied, a third name takes the remaining null entry; with all three
    /// occupied it gets TooMany.
    /// </summary>
    public void ReserveSlot( string friendName , Action<FriendSlots.SlotResult> onResult )
    {
        SlotSearch search = new SlotSearch
        {
            key = friendName,
            callback = onResult,
            owner = this
        };

        // An existing entry for the same name is reused instead of placing a second one.
        Slot slot = FriendSlots.slots.FirstOrDefault((FriendSlots.Slot s) => s != null && s.Key == search.key);
        if (slot != null)
        {
            if (slot.IsOccupied())
            {
                search.callback(FriendSlots.SlotResult.AlreadyExists);
            }
            else
            {
                slot.SetOccupied(true);
                search.callback(FriendSlots.SlotResult.Ok);
            }
            return;
        }
        int occupiedCount = FriendSlots.slots.Count((FriendSlots.Slot s) => s != null && s.IsOccupied());
        if (occupiedCount >= 3)
        {
            search.callback(FriendSlots.SlotResult.TooMany);
            return;
        }
        // Fewer than three entries are occupied at this point and the array has three, so First
        // always finds a null or unoccupied entry and does not throw.
        search.index = Array.IndexOf<FriendSlots.Slot>(FriendSlots.slots, FriendSlots.slots.First(s => s == null || !s.IsOccupied()));
        // A reused unoccupied entry still has a channel under its old key, and that channel is
        // removed before the entry is replaced.
        if (FriendSlots.slots[search.index] != null)
        {
            var channelName = this.BuildSlotKey(FriendSlots.slots[search.index].Key);
            this.FriendsService.RemoveChannelByName(channelName);
        }
        FriendSlots.slots[search.index] = new Slot(search.key);
        // The slot is filled before the service answers. On success RegisterAfterAnswer parks the
        // callback; on failure only the service error window is shown.
        this.ServiceRequestFactory.Create<FriendRequest, string>(search.key).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer(search.RegisterAfterAnswer, ErrorWindow.ShowServiceErrorWindow)).Execute();
    }

    /// <summary>
    /// Only Ok and TooMany answers reach the caller. Ok also creates the friend channel and points
    /// the friend channel at slotIndex, and TooMany is passed on as TheyTooMany; any other result
    /// calls nothing.
    /// </summary>
    private void RegisterPendingRequest( string friendName , int slotIndex , System.Action<FriendSlots.SlotResult> callback )
    {
        this.pendingRequests.Add(friendName, delegate (FriendSlots.SlotResult result)
        {
            if (result == FriendSlots.SlotResult.Ok)
            {
                this.FriendsService.CreateChannel(global::ChatChannels.ChannelType.Friend, this.BuildSlotKey(friendName), -1);
                this.FriendsService.SetFriendChannel(slotIndex);
                callback(FriendSlots.SlotResult.Ok);
            }
            else if (result == FriendSlots.SlotResult.TooMany)
            {
                callback(FriendSlots.SlotResult.TheyTooMany);
            }
        });
    }

	/// <summary>
	/// A filled entry is labelled with the first two characters of its key, so keys need at least
	/// two characters. An empty entry shows its one-based number, for example index 2 gives "3".
	/// </summary>
	public string GetSlotLabel( int index )
	{
        string result;
        if (FriendSlots.slots[index] != null)
        {
            result = FriendSlots.slots[index].Key.Substring(0, 2);
        }
        else
        {
            result = (index + 1).ToString();
        }
        return result;
	}

	/// <summary>
	/// Returns true for each non-null entry, whether or not its occupied flag is set.
	/// </summary>
	internal bool[] GetSlotOccupancy()
	{
        return (from slot in FriendSlots.slots
                select slot != null).ToArray<bool>();
	}

	/// <summary>
	/// Handles a FriendAccepted message. It places the name the same way ReserveSlot does, creates
	/// the channel at once with the same sorted key BuildSlotKey makes, and sends the outcome back
	/// through SendFriendResult instead of a callback.
	/// </summary>
	internal void AddFriendToSlot( string friendName )
	{
        int occupiedCount = FriendSlots.slots.Count(s => s != null && s.IsOccupied());
        if (occupiedCount >= 3)
        {
            this.SendFriendResult(friendName, FriendSlots.SlotResult.TooMany);
            return;
        }
        int slotIndex = Array.IndexOf<FriendSlots.Slot>(FriendSlots.slots, FriendSlots.slots.First(s => s == null || !s.IsOccupied()));
        if (FriendSlots.slots[slotIndex] != null)
        {
            var channelName = this.BuildSlotKey(FriendSlots.slots[slotIndex].Key);
            this.FriendsService.RemoveChannelByName(channelName);
        }
        FriendSlots.slots[slotIndex] = new FriendSlots.Slot(friendName);
        string[] names = new string[] { this.GetUsername(), friendName };
        Array.Sort<string>(names);
        var channelKey = string.Join(StringResolver.ResolveString(1518588665), names);
        this.FriendsService.CreateChannel(ChatChannels.ChannelType.Friend, channelKey, -1);
        this.SendFriendResult(friendName, FriendSlots.SlotResult.Ok);
    }

	private void SendFriendResult( string friendName , FriendSlots.SlotResult result )
	{
		this.ServiceRequestFactory.Create<global::FriendResultRequest, FriendResultData>( new global::FriendResultData
		{
			Name = friendName,
			Value = result
		} ).Execute();
	}

    /// <summary>
    /// The entry at index must be non-null, because its Key is read.
    /// </summary>
    internal string GetSlotKeyAt( int index )
    {
        return this.BuildSlotKey(FriendSlots.slots[index].Key);
    }

    internal bool IsSlotFilled( int index )
    {
        return FriendSlots.slots[index] != null;
    }

    /// <summary>
    /// Sorting makes the key the same for both players. User "bob" with friend "alice", and user
    /// "alice" with friend "bob", both give alice, then the resolved separator, then bob.
    /// </summary>
    internal string BuildSlotKey( string friendName )
    {
        string[] names = new string[] { this.GetUsername(), friendName };
        Array.Sort<string>(names);
        return string.Join(StringResolver.ResolveString(1518588665), names);
    }

	/// <summary>
	/// First throws InvalidOperationException when no entry has the name, so callers check first,
	/// as RemoveFriendIfPresent does.
	/// </summary>
	internal int FindSlotIndex( string friendName )
	{
        return Array.IndexOf<FriendSlots.Slot>(FriendSlots.slots, FriendSlots.slots.First((FriendSlots.Slot s) => s != null && s.Key == friendName));
	}

	internal void RemoveFriendIfPresent( string friendName )
	{
        if (FriendSlots.slots.Any((FriendSlots.Slot s) => s != null && s.Key == friendName))
        {
            this.OnFriendRemoved(friendName);
        }
	}

	/// <summary>
	/// The channel name is built from the entry before the entry is set to null, because
	/// BuildSlotKey needs its Key. The system message joins the name, a resolved string and a
	/// localized table string.
	/// </summary>
	private void OnFriendRemoved( string friendName )
	{
		int index = this.FindSlotIndex(friendName);
		var channelName = this.BuildSlotKey(FriendSlots.slots[index].Key);
		FriendSlots.slots[index] = null;
		this.FriendsService.RemoveChannelByName(channelName);
        this.FriendsService.AddSystemMessage(friendName + StringResolver.ResolveString(1518571773) + StringTableBase<global::StringTable>.Instance.GetString(StringResolver.ResolveString(1518588641)));
	}

	private void AddChatMessage( string message )
	{
        this.FriendsService.AddSystemMessage( message );
	}

	/// <summary>
	/// TheyTooMany is produced only by RegisterPendingRequest, from a TooMany result in a
	/// FriendResponse, which keeps it apart from the local TooMany check.
	/// </summary>
	public enum SlotResult
	{
		Ok,
		TooMany,
		AlreadyExists,
		TheyTooMany
	}

    /// <summary>
    /// Carries the name, the chosen index, the caller's callback and the owning instance into the
    /// service answer, whose success handler takes no arguments.
    /// </summary>
    private sealed class SlotSearch
    {
        internal string key;

        internal int index;

        internal Action<FriendSlots.SlotResult> callback;

        internal FriendSlots owner;

        internal bool MatchesKey( FriendSlots.Slot slot )
        {
            return slot != null && slot.Key == this.key;
        }

        internal void RegisterAfterAnswer()
        {
            this.owner.RegisterPendingRequest( this.key , this.index , this.callback );
        }
    }

    /// <summary>
    /// An entry counts as occupied from the moment it is constructed; ReserveSlot sets the flag
    /// again when it reuses an entry with the same key.
    /// </summary>
    class Slot
    {
        public readonly string Key;
        bool occupied;
        public Slot( string key )
        {
            this.Key = key;
            SetOccupied(true);
        }

        public bool IsOccupied()
        {
            return occupied;
        }

        public void SetOccupied( bool value )
        {
            this.occupied = value;
        }
    }


	private MessageBus messageBus;
    global::DataServiceFactory serviceRequestFactory;
    global::ChatPresenterBase friendsService;
    IRobotCommander messageBusFactory;
}
