namespace Simulation
{
    public interface IWeaponAccuracyModifierComponent
    {
        float movementAccuracyModifier { get; set; }
        float repeatFiringModifier { get; set; }
        float crosshairAccuracyModifier { get; set; }
        float totalAccuracy { get; set; }
    }
}
