using UnityEngine;

internal sealed class TeleportEffect : MonoBehaviour
{
    public GameObject startEffect;
    public GameObject trailEffect;
    public GameObject endEffect;
    public ParticleSystemRenderer trailEffectParticleRenderer;
    public ParticleSystem trailEffectParticleSystem;
    public TrailRenderer[] trailRenderers;
}
