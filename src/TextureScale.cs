using System;
using UnityEngine;

internal static class TextureScale
{
    public static void Bilinear(Texture2D texture, int newWidth, int newHeight)
    {
        Color[] source = texture.GetPixels(0);
        int sourceWidth = texture.width;
        int sourceHeight = texture.height;
        Color[] target = new Color[newWidth * newHeight];
        float ratioX = newWidth > 1 ? (sourceWidth - 1f) / (newWidth - 1f) : 0f;
        float ratioY = newHeight > 1 ? (sourceHeight - 1f) / (newHeight - 1f) : 0f;
        for (int y = 0; y < newHeight; y++)
        {
            float sourceY = y * ratioY;
            int y0 = (int)sourceY;
            int y1 = Math.Min(y0 + 1, sourceHeight - 1);
            float fractionY = sourceY - y0;
            for (int x = 0; x < newWidth; x++)
            {
                float sourceX = x * ratioX;
                int x0 = (int)sourceX;
                int x1 = Math.Min(x0 + 1, sourceWidth - 1);
                float fractionX = sourceX - x0;
                Color top = Lerp(source[y0 * sourceWidth + x0], source[y0 * sourceWidth + x1], fractionX);
                Color bottom = Lerp(source[y1 * sourceWidth + x0], source[y1 * sourceWidth + x1], fractionX);
                target[y * newWidth + x] = Lerp(top, bottom, fractionY);
            }
        }
        Texture2D scaled = new Texture2D(newWidth, newHeight, TextureFormat.ARGB32, false);
        scaled.SetPixels(target);
        scaled.Apply();
        texture.LoadImage(scaled.EncodeToPNG());
    }

    private static Color Lerp(Color from, Color to, float t)
    {
        return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
    }
}
