/*
 * Level-up panel that plays an opening clip, then counts a capacity label up from maxCpu minus the
 * increment to maxCpu with a ticking sound. Both Show methods first store the values through
 * SetCPUValues and start a coroutine that calls back when their clip stops. The caller then starts
 * the count with StartCpuTicking; Update advances it each frame until it reaches the target or
 * SkipCpuTick ends it. Hiding cuts any running opening clip to its end, or else plays the closing
 * clip and calls back after it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Svelto.IoC;

namespace Mothership
{
    public class LevelUpMothershipWidget : MonoBehaviour, IDependencyInjectable
    {
        void IDependencyInjectable.OnDependenciesInjected()
        {
            levelUpController.SetWidget(this);
        }

        public UILabel levelNumberLabel;
        public UILabel cpuLabel;
        public string openingAnimationName = "OpenLevelUp";
        public string openingCpuAnimationName = "OpenCPUOnly";
        public string closingAnimationName = "CloseLevelUp";
        public string cubeToCpuAnimationName = "OpenWithCubeIcon";

        public float totalCpuIncrementTime = 2.0f;

        bool _cpuTickingInProgress = false;
        /// <summary>
        /// _startCpu is the value shown, and it rises during ticking up to _currentMaxCpu.
        /// _currentIncrementingCpu keeps the fractional total so that small per-frame steps are not
        /// lost to truncation.
        /// </summary>
        uint _currentMaxCpu;
        uint _startCpu;
        uint _cpuIncrement;
        float _currentIncrementingCpu;
        

        Animation _animation;
        LevelUpMothershipCubeAnimation _levelUpMothershipCubeAnimation;

        Action _onCpuTickingComplete;

        [Inject]
        internal LevelUpScreenController levelUpController
        {
            private get; set;
        }

        string _spriteName;
        string _description;

        private void PlayShowAnimation(Action openingAnimationCompleteAction = null)
        {
            if (_animation == null)
            {
                _animation = GetComponent<Animation>();
            }
            string animationName = openingCpuAnimationName;
            _animation.Play(animationName);
            Fabric.EventManager.Instance.PostEvent("SFX-Win-UI");
            StartCoroutine(OpenAnimationEndMonitor(animationName, openingAnimationCompleteAction));
        }

        public void PlayHideAimation(Action OnAnimationComplete)
        {
            // A running opening clip is jumped to its end instead of closing, and the callback is
            // not called on this path. The closing clip starts only when no opening clip is
            // playing.
            if (_animation.IsPlaying(openingAnimationName))
            {
                _animation[openingAnimationName].time = _animation[openingAnimationName].length;
            }
            else if(_animation.IsPlaying(openingCpuAnimationName))
            {
                _animation[openingCpuAnimationName].time = _animation[openingCpuAnimationName].length;
            }
            else if (_animation.IsPlaying(cubeToCpuAnimationName))
            {
                _animation[cubeToCpuAnimationName].time = _animation[cubeToCpuAnimationName].length;
            }
            else
            {
            Fabric.EventManager.Instance.PostEvent("SFX-UI-Swipe");
                _animation.Play(closingAnimationName);
                StartCoroutine(CloseAnimationEndMonitor(closingAnimationName, OnAnimationComplete));
            }
        }

        public void ShowCPUOnlyUnlockedScreen(uint maxCpu, uint cpuIncrement, Action OnOpenAnimationComplete)
        {
            SetCPUValues(maxCpu, cpuIncrement);
            gameObject.SetActive(true);
            _levelUpMothershipCubeAnimation.gameObject.SetActive(false);
            PlayShowAnimation(OnOpenAnimationComplete);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        public void SetLevelNumber(uint level)
        {
            levelNumberLabel.text = level.ToString();
        }

        public void ShowCpuIncreaseScreen(uint maxCpu, uint cpuIncrement, Action onCompleteShowAnimation)
        {
            SetCPUValues(maxCpu, cpuIncrement);
            if (_animation == null)
            {
                _animation = GetComponent<Animation>();
            }
            Fabric.EventManager.Instance.PostEvent("SFX-Win-UI");
            _animation.Play(cubeToCpuAnimationName);
            StartCoroutine(OpenAnimationEndMonitor(cubeToCpuAnimationName, onCompleteShowAnimation));
        }

        public void StartCpuTicking(Action onCpuTickingComplete)
        {
            _onCpuTickingComplete = onCpuTickingComplete;
            _cpuTickingInProgress = true;
        }

        public void SkipCpuTick()
        {
            _cpuTickingInProgress = false;
            // Completion is reported before the label jumps to the final maximum, and clearing the
            // flag stops Update from advancing further.
            _onCpuTickingComplete();
            cpuLabel.text = _currentMaxCpu.ToString("n0", CultureInfo.InvariantCulture);
        }

        private void SetCPUValues(uint maxCpu, uint cpuIncrement)
        {
            _currentMaxCpu = maxCpu;
            _cpuIncrement = cpuIncrement;
            // cpuIncrement must not exceed maxCpu, because the unsigned subtraction would
            // otherwise wrap. For 1000 and 200 the label starts at 800, formatted with invariant
            // grouping such as "1,000".
            _startCpu = maxCpu - _cpuIncrement;
            _currentIncrementingCpu = _startCpu;
            cpuLabel.text = _startCpu.ToString("n0", CultureInfo.InvariantCulture);
        }

        void Start()
        {
            _animation = GetComponent<Animation>();
            _levelUpMothershipCubeAnimation = GetComponentInChildren<LevelUpMothershipCubeAnimation>();
            gameObject.SetActive(false);
        }

        private IEnumerator OpenAnimationEndMonitor(string animationName, Action OnAnimationComplete)
        {
            while (_animation.IsPlaying(animationName))
            {
                yield return null;
            }
            if(OnAnimationComplete != null)
            {
                OnAnimationComplete();
            }
        }

        private IEnumerator CloseAnimationEndMonitor(string animationName, Action OnAnimationComplete)
        {
            while (_animation.IsPlaying(animationName))
            {
                yield return null;
            }
            OnAnimationComplete();
        }

        void Update()
        {
            if(_cpuTickingInProgress)
            {
                if(_startCpu < _currentMaxCpu)
                {
                    uint lastCpuIncrement = _startCpu;
                    // The count advances at _cpuIncrement / totalCpuIncrementTime units per
                    // second, so 200 over 2.0 seconds adds 100 per second, about 1.67 per frame at
                    // 60 fps. Flooring keeps the label on whole numbers while the float keeps the
                    // remainder.
                    _currentIncrementingCpu += (_cpuIncrement / totalCpuIncrementTime) * Time.deltaTime;
                    _startCpu = (uint)Mathf.FloorToInt(_currentIncrementingCpu);
                    // This clamps the last step so the label never overshoots the maximum.
                    if(_startCpu >= _currentMaxCpu)
                    {
                        _startCpu = _currentMaxCpu;
                    }
                    cpuLabel.text = _startCpu.ToString("n0", CultureInfo.InvariantCulture);
                    if (_startCpu != lastCpuIncrement)
                    {
												// Volume rises with progress: with max 1000 and
												// increment 200, a value of 900 gives 1 - 100/200 =
												// 0.5. The sound posts only on frames where the
												// floored value changed, and this branch implies a
												// nonzero increment.
												float volume = 1.0f - ((_currentMaxCpu - _startCpu) / (float)_cpuIncrement);
						Fabric.EventManager.Instance.SetParameter("SFX-Ticker", "Volume", volume);
						Fabric.EventManager.Instance.PostEvent("SFX-Ticker");
                    }
                }
                else
                {
                    // This is reached on the frame after the target is hit, or at once when the
                    // increment was zero, so completion fires once per StartCpuTicking unless
                    // SkipCpuTick ran first.
                    _cpuTickingInProgress = false;
                    _onCpuTickingComplete();
                }
            }
        }
    }
}
