// Stand-in for the engine's Renderer: what draws an object, kept as its enabled flag and materials; reading material or materials gives this renderer its own copies, as the engine does.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _sharedMaterials = new Material[0];
        private bool _ownsMaterials;

        public bool enabled { get; set; } = true;

        public Material material
        {
            get
            {
                Material[] own = materials;
                return own.Length > 0 ? own[0] : null;
            }
            set
            {
                _sharedMaterials = new[] { value };
                _ownsMaterials = true;
            }
        }

        public Material[] materials
        {
            get
            {
                if (!_ownsMaterials)
                {
                    if (_sharedMaterials.Length == 0)
                    {
                        _sharedMaterials = new[] { new Material { name = name } };
                    }
                    for (int i = 0; i < _sharedMaterials.Length; i++)
                    {
                        Material shared = _sharedMaterials[i];
                        if (shared != null)
                        {
                            _sharedMaterials[i] = new Material(shared) { name = shared.name + " (Instance)" };
                        }
                    }
                    _ownsMaterials = true;
                }
                return (Material[])_sharedMaterials.Clone();
            }
            set
            {
                _sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
                _ownsMaterials = true;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_sharedMaterials.Clone(); }
            set
            {
                _sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
                _ownsMaterials = false;
            }
        }
    }
}
