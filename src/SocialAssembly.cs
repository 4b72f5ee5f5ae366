/*
 * Holds a social event handler and three data types. FriendInviteDeclinedHandler reacts to a
 * declined friend invite by removing the matching friend from the shared InviteRegistry list. It
 * then passes the name and a read-only view of that list to its callback. LoadoutState is a
 * get/set record reporting the Loadout channel. UIntValue and PointerValue are CopyableBase values
 * that convert boxed objects and other CopyableBase kinds into their own type, throwing
 * ArgumentOutOfRangeException for kinds they do not handle.
 */
using System;
using ExitGames.Client.Photon;

internal sealed class FriendInviteDeclinedHandler : CallbackBase<NamedItemList>, IEventHandler<NamedItemList>, IEventReceiver, FriendRemovedEvent
{
	public override SocialServiceLayer.Photon.SocialEventCode GetEventCode()
	{
		return SocialServiceLayer.Photon.SocialEventCode.FriendInviteDeclined;
	}

	protected override void HandleEvent(EventData eventData)
	{
		InviteNameMatcher matcher = new InviteNameMatcher();
		// Parameter key 1 is read as the friend's name.
		matcher.TargetName = (string)eventData.Parameters[1];
		// Find returns the first friend with that exact name, or null, so only one entry is
		// removed even if names repeat.
		Friend friend = InviteRegistry.Friends.Find(matcher.MatchesName);
		if (friend != null)
		{
			InviteRegistry.Friends.Remove(friend);
		}
		// AsReadOnly wraps the live list rather than copying it, so receivers see later changes to
		// InviteRegistry.Friends.
		NamedItemList list = new NamedItemList(matcher.TargetName, InviteRegistry.Friends.AsReadOnly());
		this.Invoke(list);
	}

	internal void Subscribe(Action<NamedItemList> action)
	{
		this.SetCallback(action);
	}

	private sealed class InviteNameMatcher
	{
		internal string TargetName;

		internal bool MatchesName(Friend friend)
		{
			return friend.GetName() == this.TargetName;
		}
	}
}
internal sealed class LoadoutState : DataRecord
{
	private bool isEnabled;

	private bool isLocked;

	private LoadoutItem2 primaryItem;

	private string title;

	private LoadoutItem2[] items;

	private LoadoutItem2[] secondaryItems;

	private LoadoutItem2 fallbackItem;

	public bool GetIsEnabled()
	{
		return this.isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		this.isEnabled = value;
	}

	public bool GetIsLocked()
	{
		return this.isLocked;
	}

	public void SetIsLocked(bool value)
	{
		this.isLocked = value;
	}

	public LoadoutItem2 GetPrimaryItem()
	{
		return this.primaryItem;
	}

	public void SetPrimaryItem(LoadoutItem2 value)
	{
		this.primaryItem = value;
	}

	public string GetTitle()
	{
		return this.title;
	}

	public void SetTitle(string value)
	{
		this.title = value;
	}

	/// <summary>
	/// Returns the stored array itself, so changes a caller makes to it are seen by this record.
	/// </summary>
	public LoadoutItem2[] GetItems()
	{
		return this.items;
	}

	public void SetItems(LoadoutItem2[] value)
	{
		this.items = value;
	}

	public LoadoutItem2[] GetSecondaryItems()
	{
		return this.secondaryItems;
	}

	public void SetSecondaryItems(LoadoutItem2[] value)
	{
		this.secondaryItems = value;
	}

	public LoadoutItem2 GetFallbackItem()
	{
		return this.fallbackItem;
	}

	public void SetFallbackItem(LoadoutItem2 value)
	{
		this.fallbackItem = value;
	}

	public override ChannelKind Kind()
	{
		return ChannelKind.Loadout;
	}
}
internal sealed class UIntValue : CopyableBase
{
	private uint value;

	public uint GetValue()
	{
		return this.value;
	}

	public void SetValue(uint value)
	{
		this.value = value;
	}

	/// <summary>
	/// Boxes the uint, so the returned object is a UInt32 whatever type was originally set.
	/// </summary>
	public override object GetBoxedValue()
	{
		return this.GetValue();
	}

	public override void SetBoxedValue(object value)
	{
		// Known numeric types go through an explicit cast, which in the default unchecked context
		// truncates fractions and wraps out-of-range integers: int -1 becomes 4294967295, and 3.7f
		// becomes 3. Any other type goes through Convert.ToUInt32, which throws OverflowException
		// when out of range.
		if (value is short)
		{
			this.SetValue((uint)((short)value));
		}
		else if (value is int)
		{
			this.SetValue((uint)((int)value));
		}
		else if (value is long)
		{
			this.SetValue((uint)((long)value));
		}
		else if (value is ulong)
		{
			this.SetValue((uint)((ulong)value));
		}
		else if (value is float)
		{
			this.SetValue((uint)((float)value));
		}
		else if (value is double)
		{
			this.SetValue((uint)((double)value));
		}
		else
		{
			this.SetValue(Convert.ToUInt32(value));
		}
	}

	public override CopyableBase Clone()
	{
		// Copies both the value and the declared type, so the clone reports the same declared type
		// as the source.
		UIntValue copy = new UIntValue();
		copy.SetValue(this.value);
		copy.SetDeclaredType(this.GetDeclaredType());
		return copy;
	}

	public override DataType GetKind()
	{
		return DataType.UInt;
	}

	public override CopyableBase CopyFrom(CopyableBase other)
	{
		// The declared type is taken from the source before the value is converted, and it stays
		// changed even if the conversion then throws.
		this.SetDeclaredType(other.GetDeclaredType());
		switch (other.GetKind())
		{
		case DataType.Number:
			this.SetValue((uint)((NumericValue)other).ReadValue());
			break;
		case DataType.Char:
			this.SetValue((uint)((CharDataItem)other).GetValue());
			break;
		case DataType.Byte:
			this.SetValue(((ByteNode)other).GetValue());
			break;
		case DataType.Short:
			this.SetValue((uint)((ShortDataItem)other).GetValue());
			break;
		case DataType.Int:
			this.SetValue((uint)((IntNode)other).GetValue());
			break;
		case DataType.Long:
			this.SetValue((uint)((LongNode)other).GetValue());
			break;
		case DataType.SByte:
			this.SetValue((uint)((SByteDataItem)other).GetValue());
			break;
		case DataType.Float:
			this.SetValue((uint)((FloatDataItem)other).GetValue());
			break;
		case DataType.UInt:
			this.SetValue(((UIntValue)other).GetValue());
			break;
		case DataType.ULong:
			this.SetValue((uint)((UInt64Value)other).GetValue());
			break;
		case DataType.Pointer:
			this.SetValue((uint)(int)((PointerValue)other).GetValue());
			break;
		case DataType.Double:
			this.SetValue((uint)((DoubleDataItem)other).GetValue());
			break;
		// A boolean becomes 1 or 0 through Convert.ToByte.
		case DataType.Bool:
			this.SetValue(Convert.ToByte(((BoolNode)other).GetValue()));
			break;
		case DataType.Enum:
			// Enum values go through Convert.ToUInt32, which throws OverflowException for negative
			// members instead of wrapping.
			this.SetValue(Convert.ToUInt32(((EnumDataItem)other).GetEnumValue()));
			break;
		case DataType.Boxed:
			// Unlike the cast in the Double case, Convert.ToUInt32 rounds to the nearest integer,
			// so 2.6 gives 3 where the cast gives 2.
			this.SetValue(Convert.ToUInt32(((DoubleDataItem)other).GetValue()));
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
internal sealed class PointerValue : CopyableBase
{
	private IntPtr value;

	public IntPtr GetValue()
	{
		return this.value;
	}

	public void SetValue(IntPtr value)
	{
		this.value = value;
	}

	public override CopyableBase Clone()
	{
		PointerValue copy = new PointerValue();
		copy.SetValue(this.value);
		copy.SetDeclaredType(this.GetDeclaredType());
		return copy;
	}

	public override object GetBoxedValue()
	{
		return this.GetValue();
	}

	public override void SetBoxedValue(object value)
	{
		// Unboxes directly, so the object must be a boxed IntPtr; any other type throws
		// InvalidCastException.
		this.SetValue((IntPtr)value);
	}

	public override DataType GetKind()
	{
		return DataType.Pointer;
	}

	public override CopyableBase CopyFrom(CopyableBase other)
	{
		this.SetDeclaredType(other.GetDeclaredType());
		switch (other.GetKind())
		{
		case DataType.Number:
			this.SetValue((IntPtr)(long)((NumericValue)other).ReadValue());
			break;
		case DataType.Char:
			this.SetValue((IntPtr)(long)((CharDataItem)other).GetValue());
			break;
		case DataType.Byte:
			this.SetValue((IntPtr)(int)((ByteNode)other).GetValue());
			break;
		case DataType.Short:
			this.SetValue((IntPtr)(int)((ShortDataItem)other).GetValue());
			break;
		case DataType.Int:
			this.SetValue((IntPtr)((IntNode)other).GetValue());
			break;
		case DataType.Long:
			this.SetValue((IntPtr)((LongNode)other).GetValue());
			break;
		case DataType.SByte:
			this.SetValue((IntPtr)(int)((SByteDataItem)other).GetValue());
			break;
		case DataType.Float:
			this.SetValue((IntPtr)(int)((FloatDataItem)other).GetValue());
			break;
		case DataType.UInt:
			this.SetValue((IntPtr)(long)((UIntValue)other).GetValue());
			break;
		case DataType.ULong:
			this.SetValue((IntPtr)(long)((UInt64Value)other).GetValue());
			break;
		case DataType.Pointer:
			this.SetValue(((PointerValue)other).GetValue());
			break;
		case DataType.Enum:
			this.SetValue((IntPtr)((EnumDataItem)other).GetEnumValue());
			break;
		// A method-pointer source yields the function pointer of the wrapped method.
		case DataType.MethodPointer:
		{
			MethodBaseWrapper wrapper = (MethodBaseWrapper)other;
			this.SetValue(wrapper.GetFunctionPointer());
			break;
		}
		case DataType.Boxed:
			// Reads a double and converts it with Convert.ToInt64, which rounds to the nearest
			// integer rather than truncating like the casts above.
			this.SetValue(new IntPtr(Convert.ToInt64(((DoubleDataItem)other).GetValue())));
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
