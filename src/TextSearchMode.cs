/// <summary>
/// Text matching modes: contains, starts with, ends with, or exact.
/// </summary>
public enum TextSearchMode
{
	CONTAINS,
	STARTS_WITH,
	ENDS_WITH,
	EXACT,
}
