/*
 * Presents the team surrender vote: key input casts the local player's vote through a command,
 * vote-service events drive the on-screen vote view and Fabric sounds, and each tick advances the
 * service's countdown. Listeners are attached after injection and detached on framework teardown,
 * so the service must be injected before OnDependenciesInjected runs. The view is set and cleared
 * from outside, and every view callback assumes SetVoteView has been called. Only one local vote
 * is sent, because IsLocalPlayerAVoter is set before the command is built.
 */
using System.Collections;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

sealed class SurrenderVotePresenter : ComponentBase2, IDependencyInjectable, IInputComponent, IWaitForFrameworkDestruction, Svelto.ES.Legacy.IComponent, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
	public SurrenderVotePresenter()
	{
	}
	public void OnDependenciesInjected()
	{
		VoteService.AddVotesUpdatedListener(this.UpdateVotes);
		VoteService.AddTimerStartedListener(this.StartTimer);
		VoteService.AddHideVoteListener(this.Hide);
		VoteService.AddPlayerVotedListener(this.PlayerVoted);
		VoteService.AddPlayerInitiatedVoteListener(this.PlayerInitiatedVote);
		VoteService.AddVoteTimeEndedListener(this.VoteFailed);
		VoteService.AddTimerUpdatedListener(this.UpdateTimer);
	}
	public void OnFrameworkDestroyed()
	{
		VoteService.RemoveVotesUpdatedListener(this.UpdateVotes);
		VoteService.RemoveTimerStartedListener(this.StartTimer);
		VoteService.RemoveHideVoteListener(this.Hide);
		VoteService.RemovePlayerVotedListener(this.PlayerVoted);
		VoteService.RemovePlayerInitiatedVoteListener(this.PlayerInitiatedVote);
		VoteService.RemoveVoteTimeEndedListener(this.VoteFailed);
		VoteService.RemoveTimerUpdatedListener(this.UpdateTimer);
	}
	[Inject]
	internal ITargetRegistry GameWorld
	{
		private get
		{
			return _gameWorld;
		}
		set
		{
			_gameWorld = (value);
		}
	}
	[Inject]
	internal CubeStore VoteService
	{
		private get
		{
			return _voteService;
		}
		set
		{
			_voteService = (value);
		}
	}
	[Inject]
	internal CommandBuilder Commands
	{
		private get
		{
			return _commands;
		}
		set
		{
			_commands = (value);
		}
	}
	/// <summary>
	/// Acts only while the local player has not voted; data[19] is checked first, so if both slots
	/// are positive the vote is for surrender.
	/// </summary>
	public void HandleCharacterInput(InputCharacterData inputCharacterData)
	{
		if (VoteService.IsLocalPlayerAVoter == false)
		{
			if (inputCharacterData.data[19] > 0)
			{
				_localVoterId++;
				VoteService.IsLocalPlayerAVoter = true;
				this.InitiateVote(true);
			}
			else if (inputCharacterData.data[20] > 0)
			{
				_localVoterId++;
				VoteService.IsLocalPlayerAVoter = true;
				this.InitiateVote(false);
			}
		}
	}
	public void SetVoteView(SurrenderVoteView surrenderVote)
	{
		_surrenderVoteView = surrenderVote;
	}
	public void ClearVoteView(SurrenderVoteView surrenderVote)
	{
		// Clears the field whichever view is passed in.
		_surrenderVoteView = (default(SurrenderVoteView));
	}
	public void Tick(float deltaTime)
	{
		VoteService.UpdateVoteCountDownTimer(deltaTime);
	}
	/// <summary>
	/// Sends the vote command carrying the flag, starts the service countdown, then marks the local
	/// vote on the view.
	/// </summary>
	void InitiateVote(bool forSurrender)
	{
		Commands.Build<SurrenderVoteCommand>().Inject(forSurrender).Execute();
		VoteService.InitiateVoteCountDownTimer();
		PlayerVoted();
	}
	/// <summary>
	/// The sound depends only on the last entry in votes: true posts the surrender cue, false the
	/// enemy one.
	/// </summary>
	void UpdateVotes(FasterList<bool> votes, int votesRequired)
	{
		_surrenderVoteView.UpdateVotes(votes, votesRequired);
		if (votes[votes.Count - 1])
		{
			Fabric.EventManager.Instance.PostEvent("VS3_v1-SURRENDER_VOTE-STARTED", Fabric.EventAction.PlaySound);
		}
		else
		{
			Fabric.EventManager.Instance.PostEvent("VS3_v1-ENEMY_VOTE-STARTED", Fabric.EventAction.PlaySound);
		}
	}
	/// <summary>
	/// Timer updates reach the view only when the service is not in its pre-game countdown.
	/// </summary>
	void UpdateTimer(double remainingTime)
	{
		if (!VoteService.IsCountDownPreGame())
		{
			_surrenderVoteView.UpdateTimer(remainingTime);
		}
	}
	/// <summary>
	/// When vote time ends outside the pre-game countdown, a vote against surrender is sent and the
	/// countdown is started again.
	/// </summary>
	void VoteFailed()
	{
		if (!VoteService.IsCountDownPreGame())
		{
			this.InitiateVote(false);
		}
	}
	void StartTimer(int voteOwner)
	{
		_surrenderVoteView.ShowTimer();
		_surrenderVoteView.Show(voteOwner);
		Fabric.EventManager.Instance.PostEvent("VS3_v1-VOTE_TIMER-STARTED", Fabric.EventAction.PlaySound);
	}
	/// <summary>
	/// Runs on the task runner so the view stays up for two seconds before the off sound plays and
	/// it hides.
	/// </summary>
	void Hide()
	{
		TaskRunner.Instance.Run(this.HideVoteAfterDelay(), true);
	}
	IEnumerator HideVoteAfterDelay()
	{
		yield return new WaitForSeconds(2f);
		Fabric.EventManager.Instance.PostEvent("VS3_v1-SURRENDER_VOTE_BOX-OFF", Fabric.EventAction.PlaySound);
		_surrenderVoteView.Hide();
	}
	void PlayerVoted()
	{
		_surrenderVoteView.PlayerVoted();
	}
	void PlayerInitiatedVote()
	{
		_surrenderVoteView.PlayerInitiatedVote();
	}
	int _localVoterId;
	SurrenderVoteView _surrenderVoteView;
	ITargetRegistry _gameWorld;
	CubeStore _voteService;
	CommandBuilder _commands;
}
