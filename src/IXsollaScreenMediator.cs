internal interface IXsollaScreenMediator
{
    event System.Action OnFetchFailed;
    void Show(string token);
    void Hide();
    bool IsShown();
}
