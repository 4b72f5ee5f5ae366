// Stand-in for the engine's Material: a shader with named colour, float and texture properties, and texture offsets and scales, kept as state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private const string MainTexture = "_MainTex";

        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> _textureScales = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> _textureOffsets = new Dictionary<string, Vector2>();

        internal Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            Copy(source._colors, _colors);
            Copy(source._floats, _floats);
            Copy(source._textures, _textures);
            Copy(source._textureScales, _textureScales);
            Copy(source._textureOffsets, _textureOffsets);
        }

        public Shader shader { get; set; }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale(MainTexture); }
            set { SetTextureScale(MainTexture, value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset(MainTexture); }
            set { _textureOffsets[MainTexture] = value; }
        }

        public bool HasProperty(string propertyName)
        {
            return _colors.ContainsKey(propertyName) || _floats.ContainsKey(propertyName) || _textures.ContainsKey(propertyName)
                || _textureScales.ContainsKey(propertyName) || _textureOffsets.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color color)
        {
            _colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color color;
            return _colors.TryGetValue(propertyName, out color) ? color : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string propertyName, float value)
        {
            _floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            return _floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            _textures[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture texture;
            return _textures.TryGetValue(propertyName, out texture) ? texture : null;
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            _textureScales[propertyName] = scale;
        }

        private Vector2 GetTextureScale(string propertyName)
        {
            Vector2 scale;
            return _textureScales.TryGetValue(propertyName, out scale) ? scale : new Vector2(1f, 1f);
        }

        private Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 offset;
            return _textureOffsets.TryGetValue(propertyName, out offset) ? offset : new Vector2(0f, 0f);
        }

        private static void Copy<T>(Dictionary<string, T> from, Dictionary<string, T> to)
        {
            foreach (KeyValuePair<string, T> pair in from)
            {
                to[pair.Key] = pair.Value;
            }
        }
    }
}
