/*
 * Base for notices that record a user string and the game time at which they were created;
 * subclasses can override isReady and Describe. A static table maps each of four notice kinds to a
 * resolved label, and BuildKey joins a formatted ability name and a number with a hyphen.
 */
using System.Collections.Generic;

internal abstract partial class TimedNotice
{
	protected static Dictionary<TimedNotice.NoticeKind, string> kindLabels;

	private string user;

	public readonly float createdTime;

	/// <summary>
	/// Runs once, before the type is first used, so kindLabels is filled before any instance
	/// exists; Add would throw if a kind were listed twice.
	/// </summary>
	static TimedNotice()
	{
		Dictionary<TimedNotice.NoticeKind, string> dictionary = new Dictionary<TimedNotice.NoticeKind, string>();
		dictionary.Add(TimedNotice.NoticeKind.REPORT_PLAYER_MESSAGE, StringResolver.ResolveString(1518581156));
		dictionary.Add(TimedNotice.NoticeKind.REPORT_STATION_MESSAGE, StringResolver.ResolveString(1518581163));
		dictionary.Add(TimedNotice.NoticeKind.IGNORE_WARNING, StringResolver.ResolveString(1518581146));
		dictionary.Add(TimedNotice.NoticeKind.UNMUTE_PERSON, StringResolver.ResolveString(1518581129));
		TimedNotice.kindLabels = dictionary;
	}
	
	public TimedNotice(string user)
	{
		this.setUser(user);
		// Time.time is read only here, and createdTime is readonly, so UpdateText changes the text
		// but never the timestamp.
		this.createdTime = UnityEngine.Time.time;
	}

	public virtual bool isReady()
	{
		return true;
	}

	public string GetText()
	{
		return this.user;
	}

	private void setUser(string user)
	{
		this.user = user;
	}

	internal static string GetCurrentUsername()
	{
		return Authentication.User.Instance().Username;
	}

	internal void UpdateText(string user)
	{
		this.setUser(user);
	}

	public virtual string Describe(bool includeMessageNum)
	{
		// The base version ignores includeMessageNum.
		return this.ToString();
	}

	protected static string BuildKey(AbilityKind requestKeyType, int messageNum)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append(AbilityNameFormatter.Format(requestKeyType));
		stringBuilder.Append('-');
		// With messageNum 7 the key ends in "-7", and with -7 it ends in "--7".
		stringBuilder.Append(messageNum.ToString());
		return stringBuilder.ToString();
	}

	internal struct ItemRequestInfo
	{
		public ItemRequestInfo(string name, int amount, bool isEquipped, bool isLocked, bool isReady, bool isEnabled, AbilityKind category, int level)
		{
			this.name = name;
			this.amount = amount;
			this.isEquipped = isEquipped;
			this.isLocked = isLocked;
			this.isReady = isReady;
			this.isEnabled = isEnabled;
			this.category = category;
			this.level = level;
		}

		public readonly string name;

		public readonly int amount;

		public readonly bool isEquipped;

		public readonly bool isLocked;

		public readonly bool isReady;

		public readonly bool isEnabled;

		public readonly AbilityKind category;

		public readonly int level;
	}
}
