// Stand-in for the engine's AnimationClip: a clip known by its name and length; it holds no curves, so sampling poses nothing.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }

        public void SampleAnimation(GameObject go, float time)
        {
        }
    }
}
