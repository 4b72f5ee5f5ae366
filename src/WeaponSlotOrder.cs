/// <summary>
/// Weapon order wrapper whose CountEquipped counts the non-zero entries of the inherited _order
/// list; an order of {3, 0, 7} gives 2.
/// </summary>
internal sealed class WeaponSlotOrder : Services.WeaponOrder
{
    public WeaponSlotOrder(int[] order)
        : base(order)
    { }

    public int CountEquipped()
    {
        int unEquippedGunCount = 0;
        for (int i = 0; i < _order.Count; i++)
        {
            if (_order[i] != 0)
                unEquippedGunCount++;
        }
        return unEquippedGunCount;
    }
}
