/*
 * Exposes a read-only zoomed field of view and a zoom ability flag, plus a settable zoomed state.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IZoomComponent
    {
        float zoomedFov { get; }
        bool canZoom { get; }
        bool isZoomed { get; set; }
    }
}
