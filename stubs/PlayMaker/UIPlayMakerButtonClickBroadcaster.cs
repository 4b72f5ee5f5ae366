// Stand-in for PlayMaker's NGUI button broadcaster: the component that names the event a button click sends.
using UnityEngine;

public class UIPlayMakerButtonClickBroadcaster : MonoBehaviour
{
    public string eventName;
}
