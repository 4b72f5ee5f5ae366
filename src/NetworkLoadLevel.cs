/*
 * A component that loads the scene named in its levelName field, which starts empty, whenever
 * LoadLevel is called.
 */
using UnityEngine;

[AddComponentMenu("Network/Utilities/NetworkLoadLevel")]
public sealed class NetworkLoadLevel : MonoBehaviour
{
    public string levelName;

    public NetworkLoadLevel()
    {
        this.levelName = string.Empty;
    }

    public void LoadLevel()
    {
        Application.LoadLevel(this.levelName);
    }
}
