using System.Collections.Generic;
using UnityEngine;

internal sealed class MachineColorizer
{
    private const string COLOR_PROPERTY = "_Color";

    private readonly Dictionary<Material, Color> _originalColors = new Dictionary<Material, Color>();

    public void Colorize(GameObject machine, Color color)
    {
        Renderer[] renderers = machine.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Material material = renderers[i].material;
            if (material == null)
            {
                continue;
            }
            if (!_originalColors.ContainsKey(material))
            {
                _originalColors.Add(material, material.GetColor(COLOR_PROPERTY));
            }
            material.SetColor(COLOR_PROPERTY, color);
        }
    }

    public void Restore(GameObject machine)
    {
        Renderer[] renderers = machine.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Material material = renderers[i].material;
            Color original;
            if (material != null && _originalColors.TryGetValue(material, out original))
            {
                material.SetColor(COLOR_PROPERTY, original);
                _originalColors.Remove(material);
            }
        }
    }
}
