/*
 * Keeps a single callback, replaced by each SetCallback or OnResponse call; Invoke needs one set
 * beforehand.
 */
using System;

internal abstract class CallbackBase<T> : SocialEventHandlerBase
{
  private Action<T> _callback;

  public void SetCallback(Action<T> callback)
  {
    _callback = callback;
  }

  public void OnResponse(Action<T> callback)
  {
    SetCallback(callback);
  }

  protected void Invoke(T value)
  {
    _callback(value);
  }
}
