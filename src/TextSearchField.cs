public enum TextSearchField
{
	ALL,    // Match all fields
	PLAYER, // Player related fields
	NAME,   // Name related fields
}
