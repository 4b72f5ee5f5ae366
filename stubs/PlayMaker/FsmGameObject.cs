// Stand-in for PlayMaker's FsmGameObject: a state-machine variable holding a GameObject.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmGameObject
    {
        public GameObject Value { get; set; }
    }
}
