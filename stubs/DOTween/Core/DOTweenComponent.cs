// Stand-in for DOTween's hidden updater: a component created on first use that advances every playing tween by the frame's delta time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent _instance;

        private readonly List<Tween> _tweens = new List<Tween>();
        private readonly List<Tween> _pending = new List<Tween>();

        internal static void Register(Tween tween)
        {
            if (_instance == null)
            {
                GameObject holder = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(holder);
                _instance = holder.AddComponent<DOTweenComponent>();
            }
            _instance._pending.Add(tween);
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            for (int i = 0; i < _tweens.Count; i++)
            {
                Tween tween = _tweens[i];
                if (tween.Parent == null)
                {
                    tween.Advance(deltaTime);
                }
            }
            _tweens.RemoveAll(tween => !tween.IsActive || tween.Parent != null);
            for (int i = 0; i < _pending.Count; i++)
            {
                Tween tween = _pending[i];
                if (tween.IsActive && tween.Parent == null)
                {
                    _tweens.Add(tween);
                }
            }
            _pending.Clear();
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
