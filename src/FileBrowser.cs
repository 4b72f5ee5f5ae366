using System;
using System.IO;
using UnityEngine;

internal sealed class FileBrowser : MonoBehaviour
{
    private string _title;
    private string _directory;
    private Action<string> _onFileSelected;
    private GameObject _window;

    public void ShowBrowser(string title, Action<string> onFileSelected)
    {
        _title = title;
        _onFileSelected = onFileSelected;
        Show(_directory ?? Directory.GetCurrentDirectory());
    }

    private void Show(string directory)
    {
        Close();
        _directory = directory;
        _window = new GameObject("FileBrowserWindow");
        _window.transform.SetParent(transform);
        _window.AddComponent<UILabel>().text = _title + " " + directory;
        AddEntry("FileBrowserClose", () => Choose(string.Empty));
        DirectoryInfo parent = Directory.GetParent(directory);
        if (parent != null)
        {
            AddEntry("..", () => Show(parent.FullName));
        }
        string[] directories = Directory.GetDirectories(directory);
        Array.Sort(directories, StringComparer.Ordinal);
        foreach (string subdirectory in directories)
        {
            AddEntry(Path.GetFileName(subdirectory), () => Show(subdirectory));
        }
        string[] files = Directory.GetFiles(directory);
        Array.Sort(files, StringComparer.Ordinal);
        foreach (string file in files)
        {
            AddEntry(Path.GetFileName(file), () => Choose(file));
        }
    }

    private void AddEntry(string name, Action onClick)
    {
        GameObject entry = new GameObject(name);
        entry.transform.SetParent(_window.transform);
        entry.AddComponent<UILabel>().text = name;
        entry.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => onClick()));
    }

    private void Choose(string path)
    {
        Close();
        _onFileSelected(path);
    }

    private void Close()
    {
        if (_window != null)
        {
            _window.SetActive(false);
            Destroy(_window);
            _window = null;
        }
    }
}
