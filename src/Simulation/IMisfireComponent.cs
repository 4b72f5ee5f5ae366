namespace Simulation
{
    public interface IMisfireComponent
    {
        float coolDownPenalty { get; set; }
        float misfireDebuffDuration { get; set; }
        int misfireDebuffMaxStacks { get; set; }
        Dispatcher<IMisfireComponent, int> weaponMisfired { get; }
    }
}
