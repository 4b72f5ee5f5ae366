/*
 * Popup that announces a league badge award. Show enables the object, leaves only the chosen badge
 * panel active, and plays the opening clip with a sound. PlayHideAnimation either cuts the opening
 * short or plays the closing clip and, through a coroutine, calls the given callback once that
 * clip stops. The injected controller receives this screen as soon as dependencies are injected.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.IoC;
namespace Mothership
{
    public class LeagueRewardBadgeUnlockScreen : MonoBehaviour, IDependencyInjectable
    {
        void IDependencyInjectable.OnDependenciesInjected()
        {
            leagueBadgeAwardsController.SetScreen(this);
        }

        public GameObject[] panelsLeagueAwardBadges;
        public string openingAnimationName = "Open";
        public string closingAnimationName = "Open";

        private bool _isActive;
        private Animation _animation;


        [Inject]
        internal LeanController leagueBadgeAwardsController
        {
            private get; set;
        }


        private void PlayShowAnimation()
        {
            if(_animation == null)
            {
                // The component is fetched lazily because Show may run before Start has cached it.
                _animation = GetComponent<Animation>();
            }
            _isActive = true;
            Fabric.EventManager.Instance.PostEvent("SFX-Win-UI");
            _animation.Play(openingAnimationName);
        }

        public void PlayHideAnimation(Action OnAnimationComplete)
        {
            // While the opening clip still runs, this call only jumps it to its last frame; it
            // neither plays the closing clip nor calls the callback, so a later call is needed to
            // take the else branch.
            if(_animation.IsPlaying(openingAnimationName))
            {
                _animation[openingAnimationName].time = _animation[openingAnimationName].length;
            }
            else
            {
            Fabric.EventManager.Instance.PostEvent("SFX-UI-Swipe");
                _animation.Play(closingAnimationName);
                StartCoroutine(CloseAnimationEndMonitor(OnAnimationComplete));
            }
        }

        public void Show(int badge)
        {
            gameObject.SetActive(true);
            SetBadgeVisibility(badge);
            PlayShowAnimation();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            _isActive = false;
        }

        public bool IsActive()
        {
            return _isActive;
        }

        void Start()
        {
            _animation = GetComponent<Animation>();
            gameObject.SetActive(false);
        }

        private void SetBadgeVisibility(int awardNumber)
        {
            // Exactly the panel whose index equals awardNumber is shown. For example, 2 shows the
            // third panel, while a negative or too large number hides them all.
            for (uint i = 0; i < panelsLeagueAwardBadges.Length; i++)
            {
                if (awardNumber == i)
                {
                    panelsLeagueAwardBadges[i].SetActive(true);
                }
                else
                {
                    panelsLeagueAwardBadges[i].SetActive(false);
                }
            }
        }

        private IEnumerator CloseAnimationEndMonitor(Action OnAnimationComplete)
        {
            while(_animation.IsPlaying(closingAnimationName))
            {
                yield return null;
            }
            OnAnimationComplete();
        }
    }
}
