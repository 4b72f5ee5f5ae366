// Stand-in for PlayMaker's PlayMakerFSM: the state-machine component that the code configures and releases.
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
}
