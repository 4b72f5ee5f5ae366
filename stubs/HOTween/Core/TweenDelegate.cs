// Stand-in for HOTween's TweenDelegate: the callback types that tweens and sequences run.
namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}
