using UnityEngine;

internal sealed class MechLegEffects : MonoBehaviour
{
    public enum Effect
    {
        JumpingEffect,
        LandingEffect,
        WalkingEffect,
        SkiddingEffect
    }

    public Transform[] effectsTransform = new Transform[0];
    public bool skiddingEffectHidden = true;

    public ParticleSystem[][] particleSystems { get; private set; }

    private void Awake()
    {
        int effectCount = System.Enum.GetValues(typeof(Effect)).Length;
        Transform[] transforms = new Transform[effectCount];
        particleSystems = new ParticleSystem[effectCount][];
        for (int i = 0; i < effectCount; i++)
        {
            transforms[i] = i < effectsTransform.Length && effectsTransform[i] != null ? effectsTransform[i] : CreateEffectRoot((Effect)i);
            particleSystems[i] = transforms[i].GetComponentsInChildren<ParticleSystem>(true);
        }
        effectsTransform = transforms;
    }

    private Transform CreateEffectRoot(Effect effect)
    {
        GameObject root = new GameObject(effect.ToString());
        root.transform.SetParent(transform, false);
        return root.transform;
    }
}
