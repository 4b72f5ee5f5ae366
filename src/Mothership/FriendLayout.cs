/*
 * View for the friends list. On injection it registers with FriendsManager, which then pushes
 * friend lists into SetFriendStatus and calls back for errors, invite popups and panel switching.
 * Friends are sorted and added to FriendPlayerList, each with a popup menu chosen by its status.
 * Menu clicks come back to OnFriendPlayerPopupItemClicked and are passed to the manager by player
 * name. The search field supplies the name for friend requests and changes the keyboard shortcut
 * mode while it has focus. OnDestroy removes the select hook and the manager registration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Svelto.IoC;
using Svelto.SignalChain;
using Svelto.Tasks.Unity;
using Mothership.GUI;

namespace Mothership
{
	public sealed class FriendLayout : MonoBehaviour, IDependencyInjectable, IChainListener
	{		
		public UIInput _friendSearchEdit;
		public UIButton _platoonOwnerSearchButton;
		public PanelFlasher _friendNotFoundPanel;
		public FriendPlayerList _friendPlayerList;
		public UIToggle friendButton;
        
		/// <summary>
		/// Set when an invite is clicked and consumed on the next Update, which performs the panel
		/// switch a frame later.
		/// </summary>
		private bool _queuedShowPlatoonPanel;
		/// <summary>
		/// Kept so that PlatoonUpdate can rebuild menus. It stays null until SetFriendStatus first
		/// runs.
		/// </summary>
		private List<Friend> _members;
		
		void IDependencyInjectable.OnDependenciesInjected()
		{
			friendManager.SetLayout(this);

			UIEventListener uIEventListener = _friendSearchEdit.GetComponent<UIEventListener>();
			uIEventListener.onSelect = new UIEventListener.BoolDelegate(OnSelectSearchEdit);
		}
		
		[Inject]
		internal FriendsManager friendManager { private get; set; }
		
		[Inject]
		internal GameStateStore guiInputController {  private get; set; }
		
		[Inject]
		internal ReplaceErrorPopup friendInviteManager { private get; set; }
		
		[Inject]
		internal InfoDialogPresenter infoDisplay {  private get; set; }
		
		void OnDestroy()
		{
			if( _friendSearchEdit != null )
			{
				UIEventListener uIEventListener = _friendSearchEdit.GetComponent<UIEventListener>();
				if( uIEventListener != null )
					uIEventListener.onSelect -= new UIEventListener.BoolDelegate(OnSelectSearchEdit);
			}

			if( friendManager != null )
				friendManager.ClearLayout();
		}
		
		public void Listen(object message)
		{
			if (message is ButtonType)
			{
				ButtonType buttonType = (ButtonType)(int)message;

				switch(buttonType)
				{
					case ButtonType.InviteUser:
						OnInviteUserClicked();
						break;
				}
			}
		}

		public void OnInviteUserSubmitted()
		{
			OnInviteUserClicked();
		}

		internal void SetFriendStatus(IList<Friend> members)
		{
			// Copies the list so that sorting does not reorder the caller's list.
			_members = new List<Friend>(members);
			_friendPlayerList.ClearList();
			SortPlayers(ref _members);
			
			foreach (Friend member in _members)
				_friendPlayerList.AddPlayer(member.GetName(), member.IsOnline(), member.GetPresence(), BuildCommandsForFriend(member),new Action<string, string>(OnFriendPlayerPopupItemClicked));

			_friendPlayerList.UpdateMoverSize();
		}

		/// <summary>
		/// Order: pending invites first, then accepted friends who are online, then sent invites.
		/// Within the same status, online friends come before offline ones, then names are
		/// compared. For example, pending "Zed", online accepted "Amy" and sent "Bob" sort as Zed,
		/// Amy, Bob. Accepted friends who are offline sort after sent invites.
		/// </summary>
		private void SortPlayers(ref List<Friend> playerList)
		{
			playerList.Sort((Friend a,Friend b)=> {
				if(a.GetPresence() == b.GetPresence())
				{
					if(a.IsOnline() == b.IsOnline())
						return a.GetName().CompareTo(b.GetName());
					else
						return a.IsOnline() ? -1 : (b.IsOnline() ? 1 : 0);
				}
				else
				{
					if(a.GetPresence() == FriendStatus.InvitePending)
						return -1;
					if(b.GetPresence() == FriendStatus.InvitePending)
						return 1;
					if(a.GetPresence() == FriendStatus.Accepted && a.IsOnline())
						return -1;
					if(b.GetPresence() == FriendStatus.Accepted && b.IsOnline())
						return 1;
					if(a.GetPresence() == FriendStatus.InviteSent)
						return -1;
					if(b.GetPresence() == FriendStatus.InviteSent)
						return 1;
				}

				return 0;
			});
		}

		internal void SetInvite(int status, Action<bool> a)
		{
			friendInviteManager.Show(status, a);
		}
		
		internal void ShowError(string message, bool instant = false)
		{
			_friendNotFoundPanel.Show(message, instant);	
		}

		internal void FullError(string messageLuanchSection)
		{
			infoDisplay.ShowError(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString("SERVER_ERROR"), messageLuanchSection));
		}

		internal void HideFriendPanel()
		{
			new SignalChain(transform).Send<ButtonType>(ButtonType.HideAPanel);
			friendButton.value = false;
		}

		internal void ShowPlatoonPanel()
		{
			new SignalChain(transform).Send<ButtonType>(ButtonType.ShowAPanel);
			friendButton.value = true;
		}

		/// <summary>
		/// Refreshes each existing entry's menu without rebuilding the list. The invite option
		/// depends on the current platoon, so it must be redone when the platoon changes.
		/// </summary>
		internal void PlatoonUpdate()
		{
			foreach (Friend member in _members)
				_friendPlayerList.UpdateCommands(member.GetName(), BuildCommandsForFriend(member));
		}

		void OnInviteUserClicked()
		{
			string playerName = _friendSearchEdit.value;
			// An empty search field sends no request.
			if(playerName.Length > 0)
			{
				friendManager.SendFriendRequest(playerName);
			}
		}
		
		void OnPlatoonInviteClicked(string playerName)
		{
			if(playerName.Length > 0)
			{
				friendManager.ShowProfileFor(playerName);
				_queuedShowPlatoonPanel = true;				
			}
		}
		
		void Update()
		{
			// The flag is cleared before the task runs, so each invite click queues only one panel
			// switch.
			if(_queuedShowPlatoonPanel)
			{
				_queuedShowPlatoonPanel = false;
				TaskRunner.Instance.Run(ShowScreenAfterDelay(()=>
				{
					HideFriendPanel();
					friendManager.ShowSocialPanel();
				}), true);
			}
			
			// This check runs every frame, so the no-connection error is shown again on each frame
			// while the manager is not ready.
			if( friendManager.IsReady() == false )
				ShowError(StringTableBase<StringTable>.Instance.GetString(SocialErrorCode.STR_SOCIAL_REASON_NO_CONNECTION.ToString()));
		}
		
		IEnumerator ShowScreenAfterDelay(Action action)
		{
			// Waits one frame before running the action.
			yield return null;
			action ();
		}

		void OnFriendPlayerPopupItemClicked(string playerName, string buttonType)
		{
			switch(buttonType)
			{
			case FriendsConstants.POPUP_ITEM_JOIN_GAME:
				friendManager.ApplyForFriend(playerName);
				break;
			case FriendsConstants.POPUP_ITEM_INVITE:
				OnPlatoonInviteClicked(playerName);
				break;
			case FriendsConstants.POPUP_ITEM_DECLINE:
				friendManager.DeclineInvite(playerName);
				break;
			case FriendsConstants.POPUP_ITEM_REMOVE:
				friendManager.DeleteFriend(playerName);
				break;
			case FriendsConstants.POPUP_ITEM_CANCEL:
				friendManager.WithdrawInvite(playerName);
				break;
			case FriendsConstants.POPUP_ITEM_ACCEPT:
				friendManager.AcceptInvite(playerName);
				break;
			}
		}
		
		void OnSelectSearchEdit(GameObject go, bool isSelected)
		{			
			// While the search field has focus, keyboard shortcuts are turned off so that typing
			// does not trigger them.
			if( isSelected )
				this.guiInputController.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
			else
				this.guiInputController.SetShortCutMode(ShortCutMode.OnlyGUINoSwitching);
		}

		/// <summary>
		/// Builds a map from popup item key to localized label. An online accepted friend gets
		/// join, plus invite when there is no platoon, the platoon is not custom, or it is the
		/// local player's group. Every accepted friend gets remove. Any other status gets an empty
		/// map.
		/// </summary>
		Dictionary<string,string> BuildCommandsForFriend(Friend friend)
		{
			Dictionary<string,string> commands = new Dictionary<string, string>();

			switch( friend.GetPresence() )
			{
			case FriendStatus.Accepted:
			{
				if( friend.IsOnline() )
				{
					commands.Add(FriendsConstants.POPUP_ITEM_JOIN_GAME, StringTableBase<StringTable>.Instance.GetString("SOCIAL_BUTTON_JOIN_GAME"));

					ItemGroup2 platoon = friendManager.GetPlatoon();
					if( platoon == null || !platoon.IsCustom() || platoon.IsLocalPlayerGroup() )
						commands.Add(FriendsConstants.POPUP_ITEM_INVITE, StringTableBase<StringTable>.Instance.GetString("SOCIAL_INVITE_PLAYER"));
				}
				commands.Add(FriendsConstants.POPUP_ITEM_REMOVE, StringTableBase<StringTable>.Instance.GetString("SOCIAL_REMOVE_PLAYER"));
				break;
			}
			case FriendStatus.InviteSent:
			{
				// The cancel item uses the same label as remove.
				commands.Add(FriendsConstants.POPUP_ITEM_CANCEL, StringTableBase<StringTable>.Instance.GetString("SOCIAL_REMOVE_PLAYER"));
				break;
			}
			case FriendStatus.InvitePending:
			{
				commands.Add(FriendsConstants.POPUP_ITEM_ACCEPT, StringTableBase<StringTable>.Instance.GetString("SOCIAL_ACCEPT_INVITE"));
				commands.Add(FriendsConstants.POPUP_ITEM_DECLINE, StringTableBase<StringTable>.Instance.GetString("SOCIAL_DECLINE_INVITE"));
				break;
			}
			}

			return commands;
		}
	}
}
