// Stand-in for UWebKit's UWKWebView: a web-view component holding its address, size, visibility and input state; it loads nothing, so no page and no URL change ever comes.
using UnityEngine;

public class UWKWebView : MonoBehaviour
{
    public delegate void URLChangedDelegate(UWKWebView view, string url);

    private static bool _inputEnabled;

    private string _url = string.Empty;
    private int _width;
    private int _height;
    private bool _visible = true;

    public event URLChangedDelegate URLChanged;

    public static UWKWebView AddToGameObject(GameObject gameObject, string url, int maxWidth, int maxHeight)
    {
        UWKWebView view = gameObject.AddComponent<UWKWebView>();
        view._url = url ?? string.Empty;
        view._width = maxWidth;
        view._height = maxHeight;
        return view;
    }

    public static void EnableInput()
    {
        _inputEnabled = true;
    }

    public void LoadURL(string url)
    {
        _url = url ?? string.Empty;
    }

    public bool Visible()
    {
        return _visible;
    }

    public void SetCurrentSize(int width, int height)
    {
        _width = width;
        _height = height;
    }

    public void DrawTexture(Rect position, bool alphaBlend)
    {
    }

    public void ProcessMouse(Vector3 mousePosition)
    {
    }

    public void ProcessKeyboard(Event keyboardEvent)
    {
    }
}
