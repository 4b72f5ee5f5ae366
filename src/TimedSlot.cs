/// <summary>
/// Immutable holder for an owner id, start and end values and an enabled flag; the parameterless
/// constructor leaves them zero and false.
/// </summary>
internal sealed class TimedSlot {
    uint owner;
	uint start;
	uint end;
	bool enabled;

	public TimedSlot() { }

	public TimedSlot(uint startValue, uint endValue, bool isEnabled, uint ownerValue) {
		owner = ownerValue;
		start = startValue;
		end = endValue;
		enabled = isEnabled;
	}

	public uint GetStart() {
		return start;
	}

	public uint GetOwner() {
		return owner;
	}

	public uint GetEnd() {
		return end;
	}

	public bool IsEnabled() {
		return enabled;
	}
}
