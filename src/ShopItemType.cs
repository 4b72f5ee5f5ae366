/// <summary>
/// Shop item kinds: crate, premium and cube, numbered 0 to 2.
/// </summary>
public enum ShopItemType
{
	Crate,
	Premium,
	Cube
}
