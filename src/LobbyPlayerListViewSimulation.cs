/*
 * Adds a player to the friendly or the enemy team list. The name colour depends on whether the
 * player is local, in the local platoon, or a fabric user. Enemy names go through the profanity
 * filter before they are shown, while friendly names are shown as they are.
 */
using UnityEngine;
public sealed class LobbyPlayerListViewSimulation : LobbyPlayerListView
{
	IMatchState _playerNamesContainer;

	[Svelto.IoC.Inject]
	internal IMatchState playerNamesContainer { private get { return _playerNamesContainer; } set { _playerNamesContainer = value; } }

	internal override void AddPlayer(MachineData player)
	{
		bool isMyTeam = IsMyTeam(player.Ta);
		bool isSpecialPlayer = playerNamesContainer.IsPlayerFabricUser(player.TCtId);

		if (isMyTeam)
		{
			bool isInMyPlatoon = IsInMyPlatoon(player);
			bool isMe = IsMe(player.TCtId);
			myTeam.AddPlayer(player, player.Player);
			myTeam.SetPlayerColour(player.TCtId, isMe, true, isInMyPlatoon, isSpecialPlayer);
		}
		else
		{
			enemyTeam.AddPlayer(player, profanityFilter.Decorate(player.Player));
			enemyTeam.SetPlayerColour(player.TCtId, false, false, false, isSpecialPlayer);
		}
	}
}
