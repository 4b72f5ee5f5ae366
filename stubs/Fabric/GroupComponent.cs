// Stand-in for Fabric's GroupComponent: a group of sounds whose volume the settings set and read.
using UnityEngine;

namespace Fabric
{
    public class GroupComponent : MonoBehaviour
    {
        private float _volume = 1f;

        public float Volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }
    }
}
