internal sealed class PlayerBuffsData
{
    public float cubeHealthBuff;
    public float damageBuff;
    public float healingBuff;
    public float shieldsBuff;
}
