// Stand-in for DOTween's TweenCallback: a parameterless callback run by a tween or a sequence.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
