/*
 * Holds player-facing settings: a string-to-string table, a current name, a static flag and an
 * enabled switch. LoadSettings fetches a ClientConfig, stores its fields, and fires the values,
 * flag and enabled listener chains. A failed load shows an error window and fires them with the
 * defaults, so listeners do not wait forever. SetValues changes name, flag and enabled, notifies
 * per changed field, and saves once through the injected request factory.
 */
using Svelto.ServiceLayer;
using System;
using System.Collections.Generic;

internal sealed class PlayerSettingsStore
{
    /// <summary>
    /// Static, so the value is shared by every instance of this class.
    /// </summary>
    private static bool flag = false;

    private string currentName = StringResolver.ResolveString(1518577951);

    private bool enabled = true;

    private Dictionary<string, string> values = new Dictionary<string, string>();

    /// <summary>
    /// Set by NotifyLoaded; after that, AddValuesListener calls new listeners at once instead of
    /// queueing them.
    /// </summary>
    private bool loaded = false;

    private Action<Dictionary<string, string>, string> valuesListeners = new Action<Dictionary<string, string>, string>(delegate(Dictionary<string, string> a, string b)
    {
    });

    private Action<string> nameListeners;

    private Action<bool> flagListeners;

    private Action<bool> enabledListeners;

    private IServiceRequestFactory serviceRequests;

    private static Action<string> defaultNameListener;

    private static Action<bool> defaultFlagListener;

    public PlayerSettingsStore()
    {
        if (PlayerSettingsStore.defaultNameListener == null)
        {
            PlayerSettingsStore.defaultNameListener = new Action<string>(PlayerSettingsStore.IgnoreName);
        }
        this.nameListeners = PlayerSettingsStore.defaultNameListener;
        if (PlayerSettingsStore.defaultFlagListener == null)
        {
            PlayerSettingsStore.defaultFlagListener = new Action<bool>(PlayerSettingsStore.IgnoreFlag);
        }
        this.flagListeners = PlayerSettingsStore.defaultFlagListener;
        this.enabledListeners = new Action<bool>(delegate(bool a)
        {
        });
    }

    static PlayerSettingsStore()
    {
    }

    [Svelto.IoC.Inject]
    internal IServiceRequestFactory ServiceRequests
    {
        private get
        {
            return this.serviceRequests;
        }
        set
        {
            this.serviceRequests = value;
        }
    }

    /// <summary>
    /// The factory is passed in rather than taken from ServiceRequests, so loading works before
    /// injection; saving needs the injected one.
    /// </summary>
    public void LoadSettings(IServiceRequestFactory a)
    {
        IServiceRequest serviceRequest = a.Create<IRequestMarker2>().SetAnswer(new ServiceAnswer<ClientConfig>(new Action<ClientConfig>(this.OnSettingsLoaded), new Action<ServiceBehaviour>(delegate(ServiceBehaviour g)
        {
            ErrorWindow.ShowServiceErrorWindow(g);
            this.NotifyLoaded();
        })));
        serviceRequest.Execute();
    }

    private void OnSettingsLoaded(ClientConfig a)
    {
        this.values = a.Headers;
        this.currentName = a.Endpoint;
        PlayerSettingsStore.flag = a.AutoReconnect;
        this.enabled = a.KeepAlive;
        this.NotifyLoaded();
    }

    /// <summary>
    /// Name listeners are not called here; they only hear changes made through SetValues.
    /// </summary>
    private void NotifyLoaded()
    {
        this.loaded = true;
        this.valuesListeners(this.values, this.currentName);
        this.flagListeners(PlayerSettingsStore.flag);
        this.enabledListeners(this.enabled);
    }

    /// <summary>
    /// Only the values chain replays to late subscribers: a listener added after loading is called
    /// once with the current table and name and is not stored, so RemoveValuesListener has nothing
    /// to remove for it.
    /// </summary>
    internal void AddValuesListener(Action<Dictionary<string, string>, string> a)
    {
        if (this.loaded)
        {
            a(this.values, this.currentName);
        }
        else
        {
            this.valuesListeners = (Action<Dictionary<string, string>, string>)Delegate.Combine(this.valuesListeners, a);
        }
    }

    internal void AddNameListener(Action<string> a)
    {
        this.nameListeners = (Action<string>)Delegate.Combine(this.nameListeners, a);
    }

    internal void AddFlagListener(Action<bool> a)
    {
        this.flagListeners = (Action<bool>)Delegate.Combine(this.flagListeners, a);
    }

    internal void AddEnabledListener(Action<bool> a)
    {
        this.enabledListeners = (Action<bool>)Delegate.Combine(this.enabledListeners, a);
    }

    internal void RemoveValuesListener(Action<Dictionary<string, string>, string> a)
    {
        this.valuesListeners = (Action<Dictionary<string, string>, string>)Delegate.Remove(this.valuesListeners, a);
    }

    internal void RemoveNameListener(Action<string> a)
    {
        this.nameListeners = (Action<string>)Delegate.Remove(this.nameListeners, a);
    }

    internal void RemoveFlagListener(Action<bool> a)
    {
        this.flagListeners = (Action<bool>)Delegate.Remove(this.flagListeners, a);
    }

    internal void RemoveEnabledListener(Action<bool> a)
    {
        this.enabledListeners = (Action<bool>)Delegate.Remove(this.enabledListeners, a);
    }

    internal string GetName()
    {
        return this.currentName;
    }

    /// <summary>
    /// Returns the first key whose value equals a, in enumeration order, or the resolved fallback
    /// string when none does.
    /// </summary>
    internal string FindKeyByValue(string a)
    {
        using (Dictionary<string, string>.Enumerator enumerator = this.values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, string> current = enumerator.Current;
                if (current.Value == a)
                {
                    return current.Key;
                }
            }
        }
        return StringResolver.ResolveString(1518577951);
    }

    /// <summary>
    /// A value that contains the resolved marker substring is treated as a string-table key and
    /// translated; any other value is returned as is. A missing key gives the same fallback as
    /// FindKeyByValue.
    /// </summary>
    internal string GetLocalized(string a)
    {
        if (!this.values.ContainsKey(a))
        {
            return StringResolver.ResolveString(1518577951);
        }
        if (this.values[a].IndexOf(StringResolver.ResolveString(1518577933)) <= -1)
        {
            return this.values[a];
        }
        else
        {
            return StringTableBase<StringTable>.Instance.GetString(this.values[a]);
        }
    }

    internal bool GetFlag()
    {
        return PlayerSettingsStore.flag;
    }

    internal bool GetEnabled()
    {
        return this.enabled;
    }

    internal void SetValues(string a, bool b, bool g)
    {
        // Computed before any field changes, so a call that changes several fields saves once.
        // Example: same name, flag going from false to true, enabled unchanged: only flag
        // listeners run and one save is sent.
        bool changed = a != this.currentName || b != PlayerSettingsStore.flag || g != this.enabled;
        if (a != this.currentName)
        {
            this.currentName = a;
            this.nameListeners(this.currentName);
        }
        if (b != PlayerSettingsStore.flag)
        {
            PlayerSettingsStore.flag = b;
            this.flagListeners(PlayerSettingsStore.flag);
        }
        if (g != this.enabled)
        {
            this.enabled = g;
            this.enabledListeners(this.enabled);
        }
        if (changed)
        {
            this.SaveSettings();
        }
    }

    /// <summary>
    /// Sends name, flag and enabled as one summary; success and failure are only logged, and local
    /// values stay as set.
    /// </summary>
    private void SaveSettings()
    {
        RobotSummary summary = new RobotSummary();
        summary.Name = this.currentName;
        summary.IsLocked = PlayerSettingsStore.flag;
        summary.IsHidden = this.enabled;
        IServiceRequest serviceRequest = this.ServiceRequests.Create<ISyncableRequest, RobotSummary>(summary).SetAnswer(new ServiceAnswer(new Action(this.OnSaveSucceeded), new Action<ServiceBehaviour>(this.OnSaveFailed)));
        serviceRequest.Execute();
    }

    private void OnSaveSucceeded()
    {
        Utility.Console.Log(StringResolver.ResolveString(1518579447));
    }

    private void OnSaveFailed(ServiceBehaviour a)
    {
        Utility.Console.LogError(StringResolver.ResolveString(1518579435));
    }

    private static void IgnoreName(string a)
    {
    }

    private static void IgnoreFlag(bool a)
    {
    }
}
