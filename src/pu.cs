internal sealed class pu
{
    public MachineDamagePacket hyf;

    public pu(MachineDamagePacket hyf)
    {
        this.hyf = hyf;
    }
}
