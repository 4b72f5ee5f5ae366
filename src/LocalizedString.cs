/*
 * Notice whose text is a localized table string, then a space, then the notice's own text.
 */
using System.Text;


internal sealed class LocalizedString : TimedNotice
{
    public LocalizedString(string name) : base(name){
    }

	/// <summary>
	/// Always reports not ready.
	/// </summary>
	public override bool isReady()
	{
		return false;
	}

    public override string ToString()
    {
		StringBuilder result = new StringBuilder();
		result.Append(StringTableBase<StringTable>.Instance.GetString ("TwentyFightsAchievement"));
		result.Append(' ');
		result.Append(GetText());
		return result.ToString() ;
    }
}
