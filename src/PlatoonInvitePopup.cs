using UnityEngine;

internal sealed class PlatoonInvitePopup : MonoBehaviour
{
    public UILabel inviterLabel;

    private string _inviter;

    public string GetInviter()
    {
        return _inviter;
    }

    public void Show(string inviter)
    {
        _inviter = inviter;
        if (inviterLabel != null)
        {
            inviterLabel.text = inviter;
        }
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        _inviter = null;
        gameObject.SetActive(false);
    }
}
