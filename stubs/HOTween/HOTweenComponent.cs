// Stand-in for HOTween's hidden updater: a component created on first use that advances the playing tweens by each frame's delta time.
using UnityEngine;

namespace Holoville.HOTween
{
    internal sealed class HOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            HOTween.Update(Time.deltaTime);
        }
    }
}
