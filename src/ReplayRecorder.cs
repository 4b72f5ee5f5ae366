using System.Collections.Generic;
using UnityEngine;

internal sealed class ReplayRecorder
{
    private readonly List<float> _markers = new List<float>();

    public bool IsRecording { get; private set; }

    public IList<float> Markers
    {
        get { return _markers; }
    }

    public void Initialize()
    {
        _markers.Clear();
        _markers.Add(Time.time);
        IsRecording = true;
    }
}
