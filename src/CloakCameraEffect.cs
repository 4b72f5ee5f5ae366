using UnityEngine;

internal sealed class CloakCameraEffect : MonoBehaviour
{
    public GameObject cloakCameraEffect;
    public Renderer cloakEffectMaterial;
    public float openTime;
    public float closeTime;
    public float startValueAberration;
    public float endValueAberration;
    public float durationUpTransitionAberration;
    public float durationDownTransitionAberration;
    public float startValueVignetting;
    public float endValueVignetting;
    public float durationUpTransitionVignetting;
    public float durationDownTransitionVignetting;
}
