/// <summary>
/// Adds nothing to AbilityDescriptionBase; its only constructor forwards all eleven arguments to
/// the base unchanged.
/// </summary>
internal sealed class PlayerSessionInfo : AbilityDescriptionBase
{
	public PlayerSessionInfo(string name, int value, bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag, string text, bool fifthFlag, AbilityKind kind, int amount, bool sixthFlag)
		: base(name, value, firstFlag, secondFlag, thirdFlag, fourthFlag, text, fifthFlag, kind, amount, sixthFlag)
	{
	}
}
