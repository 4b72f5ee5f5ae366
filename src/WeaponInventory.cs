internal sealed class WeaponInventory
{
}
