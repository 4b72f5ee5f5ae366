// Stand-in for HOTween's EaseType: the easing curves that the code picks for its tweens.
namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInSine,
        EaseOutSine,
        EaseInOutSine,
        EaseOutQuad
    }
}
