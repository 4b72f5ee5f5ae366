/*
 * Carries one integer value in an EventArgs, set once by the constructor.
 */
using System;
using Fabric;
using log4net;
using Svelto.ES.Legacy;
using UnityEngine;
using Svelto.Ticker;

sealed class IntEventArgs : EventArgs
{
    public int Value;

    public IntEventArgs(int expPlayerID)
    {
        this.Value = expPlayerID;
    }
}
