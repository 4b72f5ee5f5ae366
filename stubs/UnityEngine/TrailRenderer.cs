// Stand-in for the engine's TrailRenderer: draws a trail behind a moving object, kept as how long the trail lasts.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }
}
