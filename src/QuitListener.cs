using UnityEngine;

internal sealed class QuitListener : MonoBehaviour
{
    public QuitListenerManager quitListenerManager;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void OnApplicationQuit()
    {
        if (quitListenerManager != null)
        {
            quitListenerManager.OnQuit();
        }
    }
}
