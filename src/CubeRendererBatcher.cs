using Svelto.DataStructures;
using UnityEngine;

internal static class CubeRendererBatcher
{
    private const string BATCH_NAME = "BatchedCubes";

    public static GameObject BatchCubeRenderers(ColorPaletteData palette, Transform machine, FasterList<PingAnchor> parts, TargetType targetType)
    {
        GameObject batch = new GameObject(BATCH_NAME);
        Transform batchTransform = batch.transform;
        batchTransform.SetParent(machine, false);
        for (int i = 0; i < parts.Count; i++)
        {
            Renderer[] renderers = parts[i].Anchor.GetComponentsInChildren<Renderer>(true);
            for (int j = 0; j < renderers.Length; j++)
            {
                Renderer source = renderers[j];
                GameObject piece = new GameObject(source.gameObject.name);
                Transform pieceTransform = piece.transform;
                pieceTransform.SetParent(batchTransform, false);
                pieceTransform.position = source.transform.position;
                pieceTransform.rotation = source.transform.rotation;
                piece.AddComponent<MeshFilter>();
                MeshRenderer batched = piece.AddComponent<MeshRenderer>();
                batched.sharedMaterials = source.sharedMaterials;
                source.enabled = false;
            }
        }
        return batch;
    }
}
