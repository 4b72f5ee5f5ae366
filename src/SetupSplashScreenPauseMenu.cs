using UnityEngine;

public sealed class SetupSplashScreenPauseMenu : MonoBehaviour
{
    public void Enable()
    {
        gameObject.SetActive(true);
    }
}
