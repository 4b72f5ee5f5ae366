// Stand-in for HOTween's HOTween: creates tweens, which start playing at once, and keeps every playing tween for its hidden frame-loop updater.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        private static readonly List<ABSTweenComponent> _tweens = new List<ABSTweenComponent>();
        private static HOTweenComponent _updater;

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            Tweener tweener = new Tweener(p_target, p_duration, p_parms ?? new TweenParms());
            Track(tweener);
            return tweener;
        }

        internal static void Track(ABSTweenComponent tween)
        {
            if (_updater == null)
            {
                GameObject holder = new GameObject("HOTween");
                Object.DontDestroyOnLoad(holder);
                _updater = holder.AddComponent<HOTweenComponent>();
            }
            if (!_tweens.Contains(tween))
            {
                _tweens.Add(tween);
            }
        }

        internal static void Update(float deltaTime)
        {
            ABSTweenComponent[] tweens = _tweens.ToArray();
            foreach (ABSTweenComponent tween in tweens)
            {
                tween.Advance(deltaTime);
            }
            _tweens.RemoveAll(tween => !tween.IsRunning);
        }
    }
}
