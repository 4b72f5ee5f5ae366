/// <summary>
/// Five public counters plus a timestamp, where -1 marks a timestamp that was never set. The second
/// constructor copies every counter and the timestamp from another instance, so the copy can change
/// without affecting the source.
/// </summary>
sealed class WeaponCounters
{
	public WeaponCounters()
	{
		SetTimestamp(-1L);
		firstCount = 0;
		secondCount = 0;
		thirdCount = 0;
		fourthCount = 0;
		fifthCount = 0;
	}
	public WeaponCounters(WeaponCounters counters)
	{
		SetTimestamp(counters.GetTimestamp());
		firstCount = counters.firstCount;
		secondCount = counters.secondCount;
		thirdCount = counters.thirdCount;
		fourthCount = counters.fourthCount;
		fifthCount = counters.fifthCount;
	}
	public long GetTimestamp()
	{
		return this._timestamp;
	}
	public void SetTimestamp(long timestamp)
	{
		_timestamp = timestamp;
	}
	public int firstCount;
	public int secondCount;
	public int thirdCount;
	public int fourthCount;
	public int fifthCount;
	long _timestamp;
}
