/*
 * An event receiver that accepts a callback to run once it finishes.
 */
using System;

internal interface ICompletionNotifier : IEventReceiver
{
    void SubscribeOnFinished(Action onFinished);
}
