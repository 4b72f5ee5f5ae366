using System;
using UnityEngine;

internal sealed class RobotShopModelView : MonoBehaviour
{
    public event Action OnCloseRequestedEvent;

    public void RequestClose()
    {
        if (OnCloseRequestedEvent != null)
        {
            OnCloseRequestedEvent();
        }
    }
}
