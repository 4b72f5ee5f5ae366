/*
 * Polls a Rewired player for the first input on one controller type while the user remaps a
 * control. PollControllerForAssignment dispatches on the type given to the constructor and caches
 * the Rewired polling result. GetAssignmentInfo returns that cached result, so read it only after
 * a poll has reported success.
 */
using Rewired;
using UnityEngine;
using Rewired.Data.Mapping;

public partial class InputRemapPollerRewired
{
	private int playerId;
	private int teamId;
	private ControllerType controllerType;
	private ControllerPollingInfo controllerInfo;
	
	public InputRemapPollerRewired(ControllerType controllerType) 	
	{ 
		this.controllerType = controllerType;
	}
	
	public ModifierKeyFlags GetModifierKeyFlags()
	{
		return ModifierKeyFlags.None;
	}
	
	public ControllerPollingInfo GetAssignmentInfo(){
		return controllerInfo;
	}

	public bool PollControllerForAssignment()
	{
		var res = false;
		switch(controllerType)
		{
		case ControllerType.Keyboard:
			res = PollKeyboard();
			break;		
		case ControllerType.Joystick:
			res = PollJoystick();
			break;
		case ControllerType.Mouse:
			res = PollMouse();
			break;	
		}
		return res;
	}		
	
	private static bool IsKeyboardKeyAllowed(KeyCode keyCode) {
		// Escape and KeyCode.None are never accepted as a remapped key.
		if(keyCode == KeyCode.None || keyCode == KeyCode.Escape) return false;
		return true;
	}	
	
	private bool PollJoystick () 
	{
		var player = ReInput.players.GetPlayer(playerId);
		// Returns false without touching controllerInfo when no player matches playerId, so the
		// previous poll result stays cached.
		if(player == null) return false;
		
		controllerInfo = player.controllers.polling.PollControllerForFirstButton(controllerType, teamId);
		return controllerInfo.success;
	}

	private bool PollMouse () 
	{
		var player = ReInput.players.GetPlayer(playerId);
		if(player == null) return false;
		
		controllerInfo = player.controllers.polling.PollControllerForFirstButton(controllerType, teamId);
		return controllerInfo.success;
	}
}
