// Stand-in for Rewired's Joystick: a game pad controller; none is ever connected here.
namespace Rewired
{
    public sealed class Joystick : Controller
    {
        private Joystick()
        {
        }
    }
}
