using Svelto.DataStructures;
using UnityEngine;

internal sealed class SurrenderVoteView : MonoBehaviour
{
    public GameObject voteRoot;
    public GameObject timerRoot;
    public GameObject voteButtons;
    public UILabel timerLabel;
    public UILabel votesLabel;

    public bool isShown { get; private set; }
    public bool isTimerShown { get; private set; }
    public bool hasLocalPlayerVoted { get; private set; }
    public int voteOwner { get; private set; }
    public int surrenderVotes { get; private set; }
    public int votesCast { get; private set; }
    public int votesRequired { get; private set; }
    public double remainingTime { get; private set; }

    public void Show(int owner)
    {
        voteOwner = owner;
        isShown = true;
        SetActive(voteRoot, true);
    }

    public void Hide()
    {
        isShown = false;
        isTimerShown = false;
        hasLocalPlayerVoted = false;
        SetActive(voteRoot, false);
        SetActive(timerRoot, false);
    }

    public void ShowTimer()
    {
        isTimerShown = true;
        SetActive(timerRoot, true);
    }

    public void UpdateTimer(double timeLeft)
    {
        remainingTime = timeLeft > 0d ? timeLeft : 0d;
        if (timerLabel != null)
        {
            timerLabel.text = Mathf.CeilToInt((float)remainingTime).ToString();
        }
    }

    public void UpdateVotes(FasterList<bool> votes, int required)
    {
        int inFavour = 0;
        for (int i = 0; i < votes.Count; i++)
        {
            if (votes[i])
            {
                inFavour++;
            }
        }
        surrenderVotes = inFavour;
        votesCast = votes.Count;
        votesRequired = required;
        if (votesLabel != null)
        {
            votesLabel.text = inFavour + "/" + required;
        }
    }

    public void PlayerVoted()
    {
        hasLocalPlayerVoted = true;
        SetActive(voteButtons, false);
    }

    public void PlayerInitiatedVote()
    {
        SetActive(voteButtons, !hasLocalPlayerVoted);
    }

    private static void SetActive(GameObject target, bool active)
    {
        if (target != null)
        {
            target.SetActive(active);
        }
    }
}
