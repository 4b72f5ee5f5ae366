// Stand-in for the standard assets' VignetteAndChromaticAberration camera effect: holds the vignette intensity and chromatic aberration that the code sets; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity = 0.036f;

        public float chromaticAberration = 0.2f;
    }
}
