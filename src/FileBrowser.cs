using System;
using UnityEngine;

internal sealed class FileBrowser : MonoBehaviour
{
    private string _title;
    private Action<string> _onFileSelected;

    public void ShowBrowser(string title, Action<string> onFileSelected)
    {
        _title = title;
        _onFileSelected = onFileSelected;
        enabled = true;
    }
}
