using UnityEngine;

namespace Mothership
{
    internal sealed class CubeColorUpdater : MonoBehaviour
    {
        private const string DIFFUSE_COLOR = "_DiffColor";
        private const string SPECULAR_COLOR = "_SpecColor";

        internal void ApplyColor(PaletteColor color)
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                Material[] materials = renderers[i].materials;
                for (int j = 0; j < materials.Length; j++)
                {
                    if (materials[j].HasProperty(DIFFUSE_COLOR))
                    {
                        materials[j].SetColor(DIFFUSE_COLOR, color.diffuse);
                    }
                    if (materials[j].HasProperty(SPECULAR_COLOR))
                    {
                        materials[j].SetColor(SPECULAR_COLOR, color.specular);
                    }
                }
            }
        }
    }
}
