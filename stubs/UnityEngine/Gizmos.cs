// Stand-in for the engine's Gizmos: editor drawing, which does nothing here.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
