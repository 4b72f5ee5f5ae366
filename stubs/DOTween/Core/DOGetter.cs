// Stand-in for DOTween's DOGetter and DOSetter: the delegates through which a generic tween reads and writes its value.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
