/*
 * Shows the squad's ready-for-battle state. The injected FogController raises
 * OnBattleStateReceived, and UpdatePlatoonQueueState sets the text, colour and visibility flags.
 * While the local player is awaited, the arrow flashes and Update plays a sound every second.
 * Cursor mode switches show the widgets only in Lock mode, using _visible to restore them.
 * Subscriptions are made once dependencies are injected and removed in OnDestroy, which also kills
 * any running tween.
 */
using UnityEngine;
using Holoville.HOTween;
using Svelto.IoC;
using Svelto.SignalChain;

namespace Mothership
{
	public class PlatoonReadyForBattleView : MonoBehaviour, IDependencyInjectable
	{
		const float SOUND_PERIOD = 1f;

		public UILabel textLabel;
		public UIWidget colorWidget;
		public UIWidget coloredArrow;

		public string waitingForLocalPlayerText = string.Empty;
		public string waitingForRemotePlayerText = string.Empty;
		public string allPlayersPresentText = string.Empty;

		public Color waitingForLocalPlayerColour = Color.red;
		public Color waitingForRemotePlayerColour = new Color(1,0.4f,0);
		public Color allPlayersPresentColour = Color.green;

		Sequence _tween = null;
		/// <summary>
		/// _visible stores the visibility the queue state asks for, so a later cursor switch can
		/// reapply it. _waiting is the only thing that enables the sound in Update.
		/// </summary>
		bool _visible = false;
		bool _waiting = false;
		/// <summary>
		/// This is not reset when waiting starts, so the first sound after entering the waiting
		/// state may come before a full period.
		/// </summary>
		float _timeToSound = SOUND_PERIOD;

		void IDependencyInjectable.OnDependenciesInjected ()
		{
			platoonReadyForBattleDisplay.OnBattleStateReceived += UpdatePlatoonQueueState;
			cursorMode.OnSwitch += OnCursorModeChange;
		}

		[Inject]
		internal FogController platoonReadyForBattleDisplay
		{
			private get;
			set;
		}

		[Inject]
		internal ICursorMode cursorMode
		{
			private get;
			set;
		}

		void OnDestroy ()
		{
			cursorMode.OnSwitch -= OnCursorModeChange;
			platoonReadyForBattleDisplay.OnBattleStateReceived -= UpdatePlatoonQueueState;
			if (_tween != null) 
			{
				_tween.Kill ();
			}
		}

		void Awake ()
		{
			// The widgets stay hidden until the first queue state arrives.
			SetActive (false);

			//HACK strip any UILocalize components
			var locals = GetComponentsInChildren<UILocalize>(true);
			foreach(var i in locals)
			{
				Utility.Console.LogWarning("Stripping unsafe UILocalize component, likely due to embedded asset shown in local project without an asset, skipping.  GameObject: " + i.gameObject);
				Destroy(i);
			}
		}

		void SetActive (bool val)
		{
			textLabel.gameObject.SetActive (val);
			colorWidget.gameObject.SetActive (val);
			coloredArrow.gameObject.SetActive (val);
		}

		/// <summary>
		/// Every shown state calls SetActive(true) directly. The Lock-mode rule is only applied on
		/// the next cursor switch.
		/// </summary>
		void UpdatePlatoonQueueState (PlatoonQueueState platoonQueueState)
		{
			switch (platoonQueueState)
			{
			case PlatoonQueueState.NotQueued:
				SetActive (false);
				_visible = false;
				_waiting = false;
				StopFlashingArrow ();
				break;

			case PlatoonQueueState.WaitingForLocalReadyStatus:
				SetActive (true);
				_visible = true;
				_waiting = true;
				textLabel.text = waitingForLocalPlayerText;
				colorWidget.color = waitingForLocalPlayerColour;
				FlashArrow ();
				break;

			case PlatoonQueueState.WaitingForRemoteReadyStatus:
				SetActive (true);
				_visible = true;
				_waiting = false;
				textLabel.text = waitingForRemotePlayerText;
				colorWidget.color = waitingForRemotePlayerColour;
				StopFlashingArrow ();
				break;

			case PlatoonQueueState.ReadyForBattle:
				SetActive (true);
				_visible = true;
				_waiting = false;
				textLabel.text = allPlayersPresentText;
				colorWidget.color = allPlayersPresentColour;
				StopFlashingArrow ();
				break;
			}
		}
		
		void FlashArrow ()
		{
			// The previous sequence is killed first so only one flash loop runs at a time.
			if (_tween != null) 
			{
				_tween.Kill();
			}
			_tween = new Sequence (new SequenceParms ());
			_tween.Append (HOTween.To (coloredArrow, 0.5f, new TweenParms ().Prop ("color", waitingForLocalPlayerColour).Ease (EaseType.EaseInOutSine)));
			_tween.Append (HOTween.To (coloredArrow, 0.5f, new TweenParms ().Prop ("color", Color.white).Ease (EaseType.EaseInOutSine)));
			// Each loop fades to the local-wait colour over 0.5s and back to white over 0.5s, so
			// one flash lasts 1s. A value of -1 repeats it indefinitely.
			_tween.loops = -1;
			_tween.Play ();
		}

		void StopFlashingArrow ()
		{
			if (_tween != null) 
			{
				_tween.Kill();
			}
			// The arrow is forced back to white, since killing the tween can leave it partway
			// through a fade.
			coloredArrow.color = Color.white;
		}

		void PlaySound ()
		{
			Fabric.EventManager.Instance.PostEvent (AudioFabricEvent.Name (AudioFabricGameEvents.LobbyCountdownLoud));
		}

		void OnCursorModeChange (Mode mode)
		{
			SetActive (_visible && mode == Mode.Lock);
		}

		void Update ()
		{
			if (_waiting)
			{
				// At 60 fps deltaTime is about 0.0167, so the counter drops below zero after
				// roughly 60 frames. The period is then refilled without carrying the overshoot,
				// giving about one sound per second.
				_timeToSound -= Time.deltaTime;
				if (_timeToSound < 0)
				{
					_timeToSound = SOUND_PERIOD;
					PlaySound ();
				}
			}
		}
	}
}
