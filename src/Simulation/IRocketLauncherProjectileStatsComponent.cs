namespace Simulation
{
    public interface IRocketLauncherProjectileStatsComponent
    {
        float centerDamage { get; set; }
        float edgeDamage { get; set; }
        float damageRadius { get; set; }
        float maxRotationSpeedRad { get; set; }
        float maxRotationAccelerationRad { get; set; }
        float initialRotationSpeedRad { get; set; }
    }
}
