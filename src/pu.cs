internal sealed class pu
{
    public MachineDamagePacket machineDamagePacket;

    public pu(MachineDamagePacket machineDamagePacket)
    {
        this.machineDamagePacket = machineDamagePacket;
    }
}
