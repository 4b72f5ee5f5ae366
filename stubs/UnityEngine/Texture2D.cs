// Stand-in for the engine's Texture2D: an image kept as its pixels (bottom row first), read from and written to PNG or JPEG bytes.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private const int JpegQuality = 75;

        private Color[] _pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Allocate(width, height);
        }

        public Color[] GetPixels(int miplevel)
        {
            return (Color[])_pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != _pixels.Length)
            {
                throw new ArgumentException("SetPixels needs " + _pixels.Length + " colours for a " + width + "x" + height + " texture");
            }
            Array.Copy(colors, _pixels, colors.Length);
        }

        public void Apply()
        {
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (image == null || image.Data == null)
            {
                return false;
            }
            Allocate(image.Width, image.Height);
            for (int row = 0; row < height; row++)
            {
                int sourceRow = height - 1 - row;
                for (int column = 0; column < width; column++)
                {
                    int source = (sourceRow * width + column) * 4;
                    _pixels[row * width + column] = new Color(image.Data[source] / 255f, image.Data[source + 1] / 255f, image.Data[source + 2] / 255f, image.Data[source + 3] / 255f);
                }
            }
            return true;
        }

        public byte[] EncodeToJPG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(TopDownBytes(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, JpegQuality);
                return stream.ToArray();
            }
        }

        public byte[] EncodeToPNG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(TopDownBytes(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        private byte[] TopDownBytes()
        {
            byte[] data = new byte[width * height * 4];
            for (int row = 0; row < height; row++)
            {
                int targetRow = height - 1 - row;
                for (int column = 0; column < width; column++)
                {
                    Color pixel = _pixels[row * width + column];
                    int target = (targetRow * width + column) * 4;
                    data[target] = ToByte(pixel.r);
                    data[target + 1] = ToByte(pixel.g);
                    data[target + 2] = ToByte(pixel.b);
                    data[target + 3] = ToByte(pixel.a);
                }
            }
            return data;
        }

        private void Allocate(int newWidth, int newHeight)
        {
            width = Math.Max(1, newWidth);
            height = Math.Max(1, newHeight);
            _pixels = new Color[width * height];
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
        }
    }
}
