namespace Simulation
{
    public interface IModuleRangeComponent
    {
        void SetModuleRange(float range);
    }
}
