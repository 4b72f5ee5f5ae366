/*
 * Turns game situations into audio events. A bot ID with a pause flag, a lane with two flags, or a
 * team with one flag each select a single AudioFabricGameEvents value. PlayFabricEvent and
 * PlayLaneEvent send their event as an AudioCommand built through the injected CommandService, so
 * that property must be set before either runs. PostFabricEvent posts to the Fabric event manager
 * directly with PlaySound and does not use the command service.
 */
using Svelto.IoC;

internal sealed class AudioEventPlayer
{
	/// <summary>
	/// Filled by the IoC container; the getter is private, so only this class reads it.
	/// </summary>
	[Inject]
	internal CommandBuilder CommandService
	{
		private get; set;
	}

	internal void PlayFabricEvent(int botID, bool pause) 
	{
		// Any botID other than 2 returns without building a command.
		if (botID == 2) 
		{
			AudioFabricGameEvents[] eventList = {AudioFabricGameEvents.VO_PauseMenu_HintText_Play, AudioFabricGameEvents.VO_PauseMenu_Closed};
			// pause true takes index 0, the hint text play event; false takes index 1, the closed
			// event.
			AudioFabricGameEvents eventToPost = eventList[pause ? 0 : 1];
			
			CommandService.Build<AudioCommand>().Inject(AudioFabricEvent.Name(eventToPost)).Execute();
		}
	}

	internal void PlayLaneEvent(int team, bool botSpotted, bool flagCaptured) 
	{
		// Kept as the result when team casts to none of the three listed LaneKind values.
		AudioFabricGameEvents eventToPost = AudioFabricGameEvents.ETFTEnemyCapturedVO;

		// Each lane chooses one of four events from two flags: for example top with botSpotted
		// true and flagCaptured false gives ETFTEnemyCapturedBotSpottedVOTop.
		switch ((LaneKind)team) 
		{
		case LaneKind.top:
			
			if(botSpotted)
				eventToPost = flagCaptured ?  AudioFabricGameEvents.ETFTEnemyCapturedBotSpottedFlagCapturedVOTop : AudioFabricGameEvents.ETFTEnemyCapturedBotSpottedVOTop;
			else
				eventToPost = flagCaptured ?  AudioFabricGameEvents.ETFTEnemyCapturedFlagCapturedVOTop : AudioFabricGameEvents.ETFTEnemyCapturedVOTop;
			
			break;
			
		case LaneKind.mid:
			
			if(botSpotted)
				eventToPost = flagCaptured ?  AudioFabricGameEvents.ETFTEnemyCapturedBotSpottedFlagCapturedVOMid : AudioFabricGameEvents.ETFTEnemyCapturedBotSpottedVOMid;
			else
				eventToPost = flagCaptured ?  AudioFabricGameEvents.ETFTEnemyCapturedFlagCapturedVOMid : AudioFabricGameEvents.ETFTEnemyCapturedVOMid;
			
			break;
			
		case LaneKind.bot:
			
			if(botSpotted)
				eventToPost = flagCaptured ?  AudioFabricGameEvents.ETFTEnemyCapturedBotSpottedFlagCapturedVOBottom : AudioFabricGameEvents.ETFTEnemyCapturedBotSpottedVOBottom;
			else
				eventToPost = flagCaptured ?  AudioFabricGameEvents.ETFTEnemyCapturedFlagCapturedVOBottom : AudioFabricGameEvents.ETFTEnemyCapturedVOBottom;
			
			break;
		}
		
		// The enum value is used as an index into StringEvents, so enum order must line up with
		// that array.
		CommandService.Build<AudioCommand>().Inject(AudioFabricEvent.StringEvents[(int)eventToPost]).Execute();
	}

	internal void PostFabricEvent(int team, bool botSpotted)
	{
		// Teams other than 1, 2 or 3 post nothing; each case bypasses CommandService and calls
		// EventManager.Instance itself.
		switch (team) 
		{
		case 1:

			if(botSpotted)
				Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[(int)AudioFabricGameEvents.VO_Obj_1_F_BS_2], Fabric.EventAction.PlaySound);
			else
				Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[(int)AudioFabricGameEvents.VO_Obj_1_F_BS_0], Fabric.EventAction.PlaySound);
			
			break;

		case 2:

			if(botSpotted)
				Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[(int)AudioFabricGameEvents.VO_Obj_2_F_BS_0], Fabric.EventAction.PlaySound);
			else
				Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[(int)AudioFabricGameEvents.VO_Obj_2_F_BS_2], Fabric.EventAction.PlaySound);
			
			break;

		case 3:

			if(botSpotted)
				Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[(int)AudioFabricGameEvents.VO_Obj_1_F_BS_0], Fabric.EventAction.PlaySound);
			else
				Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[(int)AudioFabricGameEvents.VO_Obj_1_F_BS_2], Fabric.EventAction.PlaySound);

			break;
		}
	}
}
