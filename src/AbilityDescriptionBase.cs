/// <summary>
/// Builds a one-line text description of an item effect for display or ToString. The first
/// constructor packs its loose arguments into an ItemRequestInfo and chains to the second
/// constructor. The second stores that descriptor and two flags, and passes the icon name to the
/// TimedNotice base. Describe appends the parts in a fixed order: an optional localized prefix, a
/// label from kindLabels, a '&lt;' marker, then a state word or a parenthesised key or amount.
/// After those come the descriptor name, two resolved fragments and, last, the base class's
/// GetText.
/// </summary>
internal abstract class AbilityDescriptionBase : global::TimedNotice
{
	public readonly global::TimedNotice.ItemRequestInfo descriptor;

	public readonly bool isUpgraded;

	public readonly bool isHidden;

	public AbilityDescriptionBase(string effectID, int mark, bool showEffectType, bool showEffectSign, bool upKeepEffect, bool showCooldown, string iconName, bool showBorder, global::AbilityKind mainStat, int mainStatDecimalPlaces, bool showSource) : this(new global::TimedNotice.ItemRequestInfo(effectID, mark, showEffectType, showEffectSign, upKeepEffect, showCooldown, mainStat, mainStatDecimalPlaces), iconName, showBorder, showSource)
	{
	}

	public AbilityDescriptionBase(global::TimedNotice.ItemRequestInfo effectStatsInfo, string iconName, bool showBorder, bool showSource) : base(iconName)
	{
		this.descriptor = effectStatsInfo;
		// showBorder is stored as isUpgraded and showSource as isHidden, so callers set these
		// flags by position rather than by the meaning of the field names.
		this.isUpgraded = showBorder;
		this.isHidden = showSource;
	}

	public override string ToString()
	{
		// The uncoloured form is used, so ToString never includes the prefix.
		return this.Describe(false);
	}

	public override string Describe(bool colorMainStatValue)
	{
		global::System.Text.StringBuilder stringBuilder = new global::System.Text.StringBuilder();
		// A prefix appears only when colorMainStatValue is true. isUpgraded takes precedence over
		// descriptor.isEquipped, a third string is used when neither is set, and a space separates
		// the prefix from the label.
		if (colorMainStatValue)
		{
			if (this.isUpgraded)
			{
				stringBuilder.Append(global::StringTableBase<global::StringTable>.Instance.GetString(global::StringResolver.ResolveString(1518599769)));
			}
			else if (this.descriptor.isEquipped)
			{
				stringBuilder.Append(global::StringTableBase<global::StringTable>.Instance.GetString(global::StringResolver.ResolveString(1518599740)));
			}
			else
			{
				stringBuilder.Append(global::StringTableBase<global::StringTable>.Instance.GetString(global::StringResolver.ResolveString(1518599696)));
			}
			stringBuilder.Append(' ');
		}
		// Label choice runs in this order: any of isLocked, isReady or isEnabled gives L;
		// otherwise a non-None category uses its formatted ability name; otherwise amount decides.
		// Below 50 gives XL, 100 or more gives L, and 50 to 99 gives M, so an amount of 75 yields
		// M.
		if (this.descriptor.isLocked || this.descriptor.isReady || this.descriptor.isEnabled)
		{
			stringBuilder.Append(global::TimedNotice.kindLabels[global::TimedNotice.NoticeKind.L]);
		}
		else if (this.descriptor.category != global::AbilityKind.None)
		{
			stringBuilder.Append(global::AbilityNameFormatter.Format(this.descriptor.category));
		}
		else if (this.descriptor.amount < 50L)
		{
			stringBuilder.Append(global::TimedNotice.kindLabels[global::TimedNotice.NoticeKind.XL]);
		}
		else if (this.descriptor.amount >= 100L)
		{
			stringBuilder.Append(global::TimedNotice.kindLabels[global::TimedNotice.NoticeKind.L]);
		}
		else
		{
			stringBuilder.Append(global::TimedNotice.kindLabels[global::TimedNotice.NoticeKind.M]);
		}
		stringBuilder.Append('<');
		// The same three flags are tested again in the order isLocked, isEnabled, isReady, so when
		// several are true the locked word wins here. Only the fallback branch opens '(' and
		// writes either the key built from category and level, or the raw amount.
		if (this.descriptor.isLocked)
		{
			stringBuilder.Append(global::StringTableBase<global::StringTable>.Instance.GetString(global::StringResolver.ResolveString(1518599690)));
			stringBuilder.Append(' ');
		}
		else if (this.descriptor.isEnabled)
		{
			stringBuilder.Append(global::StringTableBase<global::StringTable>.Instance.GetString(global::StringResolver.ResolveString(1518600165)));
			stringBuilder.Append(' ');
		}
		else if (this.descriptor.isReady)
		{
			stringBuilder.Append(global::StringTableBase<global::StringTable>.Instance.GetString(global::StringResolver.ResolveString(1518600146)));
			stringBuilder.Append(' ');
		}
		else
		{
			stringBuilder.Append('(');
			if (this.descriptor.category != global::AbilityKind.None)
			{
				stringBuilder.Append(global::TimedNotice.BuildKey(this.descriptor.category, this.descriptor.level));
			}
			else
			{
				stringBuilder.Append(this.descriptor.amount);
			}
			stringBuilder.Append(global::StringResolver.ResolveString(1518600141));
		}
		// The name and two fixed fragments come before GetText, so the base class's text always
		// ends the result.
		stringBuilder.Append(this.descriptor.name);
		stringBuilder.Append(global::StringResolver.ResolveString(1518600118));
		stringBuilder.Append(global::StringResolver.ResolveString(1518600127));
		stringBuilder.Append(this.GetText());
		return stringBuilder.ToString();
	}
}
