/*
 * Exposes a game-start audio event name, set in the Inspector and read-only from code.
 */
using UnityEngine;

namespace Simulation
{
    class MapBasedAudioEvents : MonoBehaviour
    {
        [SerializeField]
        private string gameStart;

        public string GameStart
        {
            get { return gameStart; }
        }

        void Start()
        {

        }
    }
}
