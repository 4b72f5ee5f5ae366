namespace Simulation
{
    public interface IPlasmaProjectileStatsComponent
    {
        float explosionRadius { get; set; }
        float currentExplosionRadius { get; set; }
        float startingRadiusScale { get; set; }
        float damageAtEdge { get; set; }
        float timeToFullDamage { get; set; }
    }
}
