namespace Simulation
{
    public interface IModuleRangeComponent
    {
        void __n80be721b5cb121808e878d22(float range);
    }
}
