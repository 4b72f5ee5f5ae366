internal struct WeaponFireData2
{
    public ItemCategory itemCategory;
    public float cooldown;
    public float powerRequired;

    public WeaponFireData2(ItemCategory itemCategory, float cooldown, float powerRequired)
    {
        this.itemCategory = itemCategory;
        this.cooldown = cooldown;
        this.powerRequired = powerRequired;
    }
}
