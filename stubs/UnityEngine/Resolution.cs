// Stand-in for the engine's Resolution: a screen size the display offers.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }
    }
}
