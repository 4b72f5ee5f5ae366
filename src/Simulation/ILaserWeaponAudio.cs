/*
 * Exposes read-only audio names for a laser weapon: one for firing and seven for impacts on cubes,
 * player cubes, electroplate, feedback electroplate, misses, self and fusion shield.
 */
namespace Simulation
{
    public interface ILaserWeaponAudio
    {
        string audioFire { get; }
        string audioImpactCube { get; }
        string audioImpactPlayerCube { get; }
        string audioImpactElectroplate { get; }
        string audioImpactFeedbackElectroplate { get; }
        string audioImpactMiss { get; }
        string audioImpactSelf { get; }
        string audioImpactFusionShield { get; }
    }
}
