using System;
using System.Collections.Generic;
using UnityEngine;

internal static class AvatarAtlasBuilder
{
    public static Texture2D DecodeAvatar(SyncRequestData avatarData)
    {
        if (avatarData == null || avatarData.wfd == null)
        {
            return null;
        }
        Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        if (!texture.LoadImage(avatarData.wfd))
        {
            return null;
        }
        return texture;
    }

    public static void BuildAtlas(Texture2D[] textures, string[] names, out Texture2D atlas, out Dictionary<string, Rect> rects)
    {
        int cellWidth = 1;
        int cellHeight = 1;
        for (int i = 0; i < textures.Length; i++)
        {
            if (textures[i] != null)
            {
                cellWidth = Math.Max(cellWidth, textures[i].width);
                cellHeight = Math.Max(cellHeight, textures[i].height);
            }
        }
        int columns = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(textures.Length)));
        int rows = Math.Max(1, (int)Math.Ceiling(textures.Length / (double)columns));
        int atlasWidth = columns * cellWidth;
        int atlasHeight = rows * cellHeight;
        Color[] pixels = new Color[atlasWidth * atlasHeight];
        rects = new Dictionary<string, Rect>();
        for (int i = 0; i < textures.Length; i++)
        {
            Texture2D texture = textures[i];
            if (texture == null)
            {
                continue;
            }
            int originX = (i % columns) * cellWidth;
            int originY = (i / columns) * cellHeight;
            Color[] source = texture.GetPixels(0);
            for (int y = 0; y < texture.height; y++)
            {
                for (int x = 0; x < texture.width; x++)
                {
                    pixels[(originY + y) * atlasWidth + originX + x] = source[y * texture.width + x];
                }
            }
            rects[names[i]] = new Rect(originX / (float)atlasWidth, originY / (float)atlasHeight, texture.width / (float)atlasWidth, texture.height / (float)atlasHeight);
        }
        atlas = new Texture2D(atlasWidth, atlasHeight, TextureFormat.ARGB32, false);
        atlas.SetPixels(pixels);
        atlas.Apply();
    }
}
