using System;
using Mothership;
using Svelto.Tasks;
using UnityEngine;

internal sealed class aed : IXsollaScreenMediator
{
    private bool _shown;
    private ITaskRoutine _fetchTokenTask;

    public event Action OnFetchFailed = delegate { };

    public void Show(string token)
    {
        _shown = true;
        ulong steamId = Steamworks.SteamUser.GetSteamID().m_SteamID;
        _fetchTokenTask = new PaymentService().FetchToken(Authentication.User.Instance().Username, true, steamId, GA.SettingsGA.Build, token, OnTokenFetched, OnFetchError);
    }

    public void Hide()
    {
        _shown = false;
        if (_fetchTokenTask != null)
        {
            _fetchTokenTask.Stop();
        }
    }

    public bool IsShown()
    {
        return _shown;
    }

    private void OnTokenFetched(string tokenFromServer, string url)
    {
        if (_shown)
        {
            Application.OpenURL(url);
        }
    }

    private void OnFetchError(Exception exception)
    {
        _shown = false;
        OnFetchFailed();
        ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518546224)), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518546198))), null, true);
    }
}
