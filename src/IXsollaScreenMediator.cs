internal interface IXsollaScreenMediator
{
    void Show(string token);
    void Hide();
    bool IsShown();
}
