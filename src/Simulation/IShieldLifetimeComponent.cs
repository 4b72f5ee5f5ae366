namespace Simulation
{
    internal interface IShieldLifetimeComponent
    {
        void __n4073fd42aca54e0497e1e98c(float lifetime);
        float __n5bef2e630d26ca29beed37c4();
    }
}
