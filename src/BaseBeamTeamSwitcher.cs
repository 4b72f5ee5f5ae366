using UnityEngine;

internal sealed class BaseBeamTeamSwitcher : MonoBehaviour
{
    public GameObject ownBeam;

    public GameObject enemyBeam;

    public void SwitchBeam(bool isOwn)
    {
        if (ownBeam != null)
        {
            ownBeam.SetActive(isOwn);
        }
        if (enemyBeam != null)
        {
            enemyBeam.SetActive(!isOwn);
        }
    }
}
