using System.Collections.Generic;
using PlayMaker;

internal sealed class DamageModel : IDamageModel
{
    private readonly Dictionary<PlayMakerFSM, PlayMakerFSMConfig> _machines = new Dictionary<PlayMakerFSM, PlayMakerFSMConfig>();
    private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
    private readonly List<KeyValuePair<ActionTrigger, string>> _events = new List<KeyValuePair<ActionTrigger, string>>();

    public IList<KeyValuePair<ActionTrigger, string>> SentEvents
    {
        get { return _events; }
    }

    public bool GetFsmBool(string name)
    {
        bool value;
        return _bools.TryGetValue(name, out value) && value;
    }

    public void SetFsmBool(string name, bool value)
    {
        _bools[name] = value;
    }

    public void SendEvent(ActionTrigger trigger, string eventName)
    {
        if (_machines.Count > 0)
        {
            _events.Add(new KeyValuePair<ActionTrigger, string>(trigger, eventName));
        }
    }

    public void Configure(PlayMakerFSM fsm, PlayMakerFSMConfig config)
    {
        _machines[fsm] = config;
    }

    public void Release(PlayMakerFSM fsm)
    {
        _machines.Remove(fsm);
    }
}
