using System;
using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class CubeStore
{
    private const double PreGameSeconds = 60.0;
    private const double VoteSeconds = 20.0;

    private readonly List<Action<FasterList<bool>, int>> _votesUpdatedListeners = new List<Action<FasterList<bool>, int>>();
    private readonly List<Action<int>> _timerStartedListeners = new List<Action<int>>();
    private readonly List<Action> _hideVoteListeners = new List<Action>();
    private readonly List<Action> _playerVotedListeners = new List<Action>();
    private readonly List<Action> _playerInitiatedVoteListeners = new List<Action>();
    private readonly List<Action> _voteTimeEndedListeners = new List<Action>();
    private readonly List<Action<double>> _timerUpdatedListeners = new List<Action<double>>();

    private bool _preGame = true;
    private bool _voting;
    private double _remainingTime = PreGameSeconds;

    public bool IsLocalPlayerAVoter { get; set; }

    public bool IsCountDownPreGame()
    {
        return _preGame;
    }

    public void InitiateVoteCountDownTimer()
    {
        if (_voting)
        {
            return;
        }
        _preGame = false;
        _voting = true;
        _remainingTime = VoteSeconds;
        Notify(_timerUpdatedListeners, _remainingTime);
    }

    public void UpdateVoteCountDownTimer(float deltaTime)
    {
        if (!_preGame && !_voting)
        {
            return;
        }
        _remainingTime = Math.Max(0.0, _remainingTime - deltaTime);
        Notify(_timerUpdatedListeners, _remainingTime);
        if (_remainingTime > 0.0)
        {
            return;
        }
        if (_preGame)
        {
            Notify(_voteTimeEndedListeners);
            _preGame = false;
            return;
        }
        if (!IsLocalPlayerAVoter)
        {
            Notify(_voteTimeEndedListeners);
        }
        _voting = false;
        IsLocalPlayerAVoter = false;
        Notify(_hideVoteListeners);
    }

    public void AddVotesUpdatedListener(Action<FasterList<bool>, int> listener)
    {
        _votesUpdatedListeners.Add(listener);
    }

    public void RemoveVotesUpdatedListener(Action<FasterList<bool>, int> listener)
    {
        _votesUpdatedListeners.Remove(listener);
    }

    public void AddTimerStartedListener(Action<int> listener)
    {
        _timerStartedListeners.Add(listener);
    }

    public void RemoveTimerStartedListener(Action<int> listener)
    {
        _timerStartedListeners.Remove(listener);
    }

    public void AddHideVoteListener(Action listener)
    {
        _hideVoteListeners.Add(listener);
    }

    public void RemoveHideVoteListener(Action listener)
    {
        _hideVoteListeners.Remove(listener);
    }

    public void AddPlayerVotedListener(Action listener)
    {
        _playerVotedListeners.Add(listener);
    }

    public void RemovePlayerVotedListener(Action listener)
    {
        _playerVotedListeners.Remove(listener);
    }

    public void AddPlayerInitiatedVoteListener(Action listener)
    {
        _playerInitiatedVoteListeners.Add(listener);
    }

    public void RemovePlayerInitiatedVoteListener(Action listener)
    {
        _playerInitiatedVoteListeners.Remove(listener);
    }

    public void AddVoteTimeEndedListener(Action listener)
    {
        _voteTimeEndedListeners.Add(listener);
    }

    public void RemoveVoteTimeEndedListener(Action listener)
    {
        _voteTimeEndedListeners.Remove(listener);
    }

    public void AddTimerUpdatedListener(Action<double> listener)
    {
        _timerUpdatedListeners.Add(listener);
    }

    public void RemoveTimerUpdatedListener(Action<double> listener)
    {
        _timerUpdatedListeners.Remove(listener);
    }

    public void StartVoteTimer(int voteOwner)
    {
        InitiateVoteCountDownTimer();
        Action<int>[] snapshot = _timerStartedListeners.ToArray();
        for (int i = 0; i < snapshot.Length; i++)
        {
            snapshot[i](voteOwner);
        }
    }

    private static void Notify(List<Action> listeners)
    {
        Action[] snapshot = listeners.ToArray();
        for (int i = 0; i < snapshot.Length; i++)
        {
            snapshot[i]();
        }
    }

    private static void Notify(List<Action<double>> listeners, double value)
    {
        Action<double>[] snapshot = listeners.ToArray();
        for (int i = 0; i < snapshot.Length; i++)
        {
            snapshot[i](value);
        }
    }
}
