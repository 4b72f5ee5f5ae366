using System.Collections;
using Fabric;
using UnityEngine;

internal sealed class MachineTeleportAudioFabric : IMachineTeleportAudio
{
    private const string TELEPORT_IN_EVENT = "SFX-Robot-Teleport-In";
    private const string TELEPORT_VOICE_EVENT = "VO-Robot-Teleport-In";
    private const string CHARACTERS_PARAMETER = "Characters";
    private const string DAMAGED_CUBE_EVENT = "SFX-Robot-Teleport-CubeDamaged";
    private const string EXPLODE_ROBOT_EVENT = "SFX-Robot-Teleport-Explode";

    public IEnumerator PlayAudio(float teleportAudioDelayTime, bool playVoiceClip, int numberOfCharacters, GameObject characterCube)
    {
        if (teleportAudioDelayTime > 0f)
        {
            yield return new WaitForSeconds(teleportAudioDelayTime);
        }
        EventManager.Instance.SetParameter(TELEPORT_IN_EVENT, CHARACTERS_PARAMETER, numberOfCharacters, characterCube);
        EventManager.Instance.PostEvent(TELEPORT_IN_EVENT, EventAction.PlaySound, null, characterCube);
        if (playVoiceClip)
        {
            EventManager.Instance.PostEvent(TELEPORT_VOICE_EVENT, EventAction.PlaySound, null, characterCube);
        }
    }

    public void PlayDamagedCubeAudio(GameObject cube)
    {
        EventManager.Instance.PostEvent(DAMAGED_CUBE_EVENT, EventAction.PlaySound, null, cube);
    }

    public void PlayExplodeRobotSound(GameObject cubeExploding)
    {
        EventManager.Instance.PostEvent(EXPLODE_ROBOT_EVENT, EventAction.PlaySound, null, cubeExploding);
    }
}
