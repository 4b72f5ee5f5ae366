/*
 * Forwards a click to OnClicked only while IsEnabled is true; Awake installs a no-op action and
 * enables the button, so a click before any assignment does nothing.
 */
using System;
using UnityEngine;

public sealed class InputDialogButton : MonoBehaviour
{	
	public System.Action OnClicked {private get; set;}
	public bool IsEnabled {private get; set;}	
	          
    private void Awake()
    {
        OnClicked = () => {};
        IsEnabled = true;
    }	

    private void OnClick()
    {
        if (IsEnabled)
        {
           OnClicked();
        }
    }
}
