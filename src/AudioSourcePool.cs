using System.Collections.Generic;
using UnityEngine;

internal sealed class AudioSourcePool
{
    private readonly Stack<GameObject> _free = new Stack<GameObject>();
    private readonly HashSet<GameObject> _inUse = new HashSet<GameObject>();

    public int inUseCount
    {
        get { return _inUse.Count; }
    }

    public GameObject Take(Vector3 position)
    {
        GameObject source = null;
        while (source == null && _free.Count > 0)
        {
            source = _free.Pop();
        }
        if (source == null)
        {
            source = new GameObject("AudioSource");
        }
        source.transform.position = position;
        source.SetActive(true);
        _inUse.Add(source);
        return source;
    }

    public void Return(GameObject source)
    {
        if (source == null || !_inUse.Remove(source))
        {
            return;
        }
        source.SetActive(false);
        _free.Push(source);
    }
}
