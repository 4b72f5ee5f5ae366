using UnityEngine;

internal sealed class ScriptsOnVisibilitySettings : MonoBehaviour
{
    public Behaviour[] scripts = new Behaviour[0];
}
