public sealed class OverclockerLevelData
{
    public float aeroflakDamage;
    public float laserDamage;
    public float nanoDamage;
    public float plasmaDamage;
    public float railDamage;
    public float rocketDamage;
    public float teslaDamage;
    public float ionDistorterDamage;
    public float hoverbladeTopSpeed;
}
