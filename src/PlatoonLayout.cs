using Svelto.IoC;
using UnityEngine;

internal sealed class PlatoonLayout : MonoBehaviour, IDependencyInjectable
{
    public UILabel errorLabel;
    public GameObject platoonPanel;

    private string[] _invites = new string[0];
    private string[] _members = new string[0];
    private string _leader;
    private bool _isLocalLeader;
    private string _lastError;

    [Inject]
    internal PlatoonController Platoon { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Platoon.SetPlatoonLayout(this);
    }

    public void ShowSmallError(string message)
    {
        _lastError = message;
        if (errorLabel != null)
        {
            errorLabel.text = message;
        }
    }

    public string GetLastError()
    {
        return _lastError;
    }

    public void SetInvites(string[] invites)
    {
        _invites = invites ?? new string[0];
    }

    public string[] GetInvites()
    {
        return _invites;
    }

    public void ShowPlatoonPanel()
    {
        if (platoonPanel != null)
        {
            platoonPanel.SetActive(true);
        }
    }

    public void UpdatePlatoon(string localName, ItemGroup2 platoon)
    {
        if (platoon == null || !platoon.IsCustom())
        {
            _leader = null;
            _isLocalLeader = false;
            _members = new string[0];
            return;
        }
        _leader = platoon.GetName();
        _isLocalLeader = string.Equals(_leader, localName, System.StringComparison.OrdinalIgnoreCase);
        auj[] items = platoon.GetItems() ?? new auj[0];
        _members = new string[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            _members[i] = items[i].memberUserName;
        }
    }

    public string GetLeader()
    {
        return _leader;
    }

    public bool IsLocalLeader()
    {
        return _isLocalLeader;
    }

    public string[] GetMembers()
    {
        return _members;
    }
}
