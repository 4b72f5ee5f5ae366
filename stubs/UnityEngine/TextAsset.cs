// Stand-in for the engine's TextAsset: a text file asset.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text ?? string.Empty;
        }

        public string text { get; }
    }
}
