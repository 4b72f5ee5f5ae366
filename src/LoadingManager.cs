using System.Collections;
using Svelto.Tasks;
using UnityEngine.SceneManagement;

internal static class LoadingManager
{
    public static ITaskRoutine LoadEssentialsAsync(bool hideLoadingScreenWhenLoaded, GenericLoadingScreen loadingScreen)
    {
        return TaskRunner.Instance.AllocateNewTask().Start(LoadEssentials(hideLoadingScreenWhenLoaded, loadingScreen));
    }

    private static IEnumerator LoadEssentials(bool hideLoadingScreenWhenLoaded, GenericLoadingScreen loadingScreen)
    {
        loadingScreen.gameObject.SetActive(true);
        yield return null;
        SceneManager.LoadScene(WorldSwitchMode.Mothership.ToString());
        if (hideLoadingScreenWhenLoaded)
        {
            loadingScreen.gameObject.SetActive(false);
        }
    }
}
