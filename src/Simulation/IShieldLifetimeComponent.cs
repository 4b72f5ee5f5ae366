namespace Simulation
{
    internal interface IShieldLifetimeComponent
    {
        void SetLifetime(float lifetime);
        float GetLifetime();
    }
}
