using System;
using System.Reflection;

internal sealed class WeakAction<T>
{
    private readonly WeakReference _target;
    private readonly MethodInfo _method;
    private readonly Action<T> _staticAction;

    public WeakAction(Action<T> action)
    {
        if (action.Target == null)
        {
            _staticAction = action;
        }
        else
        {
            _target = new WeakReference(action.Target);
            _method = action.Method;
        }
    }

    public bool IsAlive
    {
        get { return _staticAction != null || (_target != null && _target.IsAlive); }
    }

    public void Invoke(T value)
    {
        if (_staticAction != null)
        {
            _staticAction(value);
            return;
        }
        object target = _target.Target;
        if (target != null)
        {
            _method.Invoke(target, new object[] { value });
        }
    }
}
