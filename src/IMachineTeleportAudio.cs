using System.Collections;
using UnityEngine;

public interface IMachineTeleportAudio
{
	/// <summary>
	/// Schedules the time at which the Machine is meant to teleport in, plays the Machine teleporting audio from the usual start.
	/// </summary>
	/// <param name="teleportAudioDelayTime">The time to delay the audio starting by. This should always be 0 except for the first spawn of a searched for game</param>
	IEnumerator PlayAudio (float teleportAudioDelayTime, bool playVoiceClip, int numberOfCharacters, GameObject characterCube);

	/// <summary>
	/// Method called when a cube that is part of the Machine is damaged at the point of spawn
	/// </summary>
	void PlayDamagedCubeAudio (GameObject cube);

	/// <summary>
	/// Method called when a cube that is part of the Machine explodes at the point of spawn
	/// </summary>
	void PlayExplodeRobotSound (GameObject cubeExploding);
}
