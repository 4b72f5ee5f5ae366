using UnityEngine;

internal sealed class MachinePartColorUpdater : MonoBehaviour
{
    private const string DIFFUSE_COLOR = "_DiffColor";
    private const string SPECULAR_COLOR = "_SpecColor";

    public void Initialize(PaletteColor color)
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Material[] materials = renderers[i].materials;
            for (int j = 0; j < materials.Length; j++)
            {
                Material material = materials[j];
                if (material == null)
                {
                    continue;
                }
                if (material.HasProperty(DIFFUSE_COLOR))
                {
                    material.SetColor(DIFFUSE_COLOR, color.diffuse);
                }
                if (material.HasProperty(SPECULAR_COLOR))
                {
                    material.SetColor(SPECULAR_COLOR, color.specular);
                }
            }
        }
    }
}
