using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class ShaderRegistry
{
    readonly Dictionary<int, Dictionary<Renderer, Material[]>> _originalMaterials = new Dictionary<int, Dictionary<Renderer, Material[]>>();

    public void ApplyShader(Renderer[] renderers, int machineId, Action<Material, int> applyMaterial)
    {
        if (renderers == null)
        {
            return;
        }

        Dictionary<Renderer, Material[]> originals;
        if (_originalMaterials.TryGetValue(machineId, out originals) == false)
        {
            originals = new Dictionary<Renderer, Material[]>();
            _originalMaterials.Add(machineId, originals);
        }

        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer renderer = renderers[i];
            if (renderer == null)
            {
                continue;
            }

            Material[] sourceMaterials;
            if (originals.TryGetValue(renderer, out sourceMaterials) == false)
            {
                sourceMaterials = renderer.sharedMaterials;
                originals.Add(renderer, sourceMaterials);
            }

            Material[] swapped = new Material[sourceMaterials.Length];
            for (int j = 0; j < sourceMaterials.Length; j++)
            {
                if (sourceMaterials[j] == null)
                {
                    continue;
                }
                swapped[j] = new Material(sourceMaterials[j]);
                applyMaterial(swapped[j], machineId);
            }
            renderer.sharedMaterials = swapped;
        }
    }

    public void RestoreShader(Renderer[] renderers, int machineId)
    {
        Dictionary<Renderer, Material[]> originals;
        if (renderers == null || _originalMaterials.TryGetValue(machineId, out originals) == false)
        {
            return;
        }

        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer renderer = renderers[i];
            Material[] sourceMaterials;
            if (renderer != null && originals.TryGetValue(renderer, out sourceMaterials))
            {
                renderer.sharedMaterials = sourceMaterials;
                originals.Remove(renderer);
            }
        }

        if (originals.Count == 0)
        {
            _originalMaterials.Remove(machineId);
        }
    }
}
