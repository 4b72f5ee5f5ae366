/*
 * Drives the practice reward bar that the presenter feeds. The presenter pushes kill counts, best
 * streak, fill fraction and crate categories through the internal methods. UpdateBar only stores a
 * target and speeds, and Update moves the foreground and background sprites toward that target
 * each frame. UpdateCrateIcons rotates the three crate icons, plays the animation and the sound
 * for the crate just earned.
 */
using System.Text;
using Fabric;
using Loot;
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
	public class PracticeCrateAwardBarView : MonoBehaviour
	{
		public float sliderAnimationDuration = 0.5f;

		public float backgroundDurationMultiplier = 2f;

		public UILabel labelKills;

		public UILabel labelHighStreak;

		public UISprite foregroundSlider;

		public UISprite backgroundSlider;

		public UILabel awardCrateName;

		public UILabel currentAwardCrateName;

		public UILabel nextAwardCrateName;

		public UISprite previous;

		public UISprite current;

		public UISprite next;

		public string[] audioEvents;

		private UnityEngine.Animation _animation;

		private StringBuilder _sb = new StringBuilder();

		private float _foreSpeed;

		private float _backSpeed;

		private bool _growing;

		private float _fillAmount;

		private PracticeCrateAwardBarPresenter _presenter;

		[Inject]
		internal PracticeCrateAwardBarPresenter presenter
		{
			private get
			{
				return _presenter;
			}
			set
			{
				_presenter = value;
			}
		}

		private void Awake()
		{
			_animation = GetComponent<UnityEngine.Animation>();
			// Samples the clip at its last frame, so the bar begins in the pose the animation ends
			// in before Play is ever called.
			_animation.clip.SampleAnimation(base.gameObject, _animation.clip.length);
			// Uses the same keys CrateToSpriteName resolves for Rusty and Undefined.
			next.spriteName = StringResolver.ResolveString(1518505061);
			current.spriteName = StringResolver.ResolveString(1518505047);
		}

		private void Start()
		{
			// Stays hidden until Show is called; registration only happens if a presenter was
			// injected.
			base.gameObject.SetActive(false);
			if (presenter != null)
			{
				presenter.RegisterView(this);
			}
		}

		internal void UpdateKillsValues(int current, int max)
		{
			_sb.Length = 0;
			_sb.Append(current.ToString());
			_sb.Append('/');
			StringBuilder stringBuilder = _sb;
			// A max of int.MaxValue shows a resolved string instead of the number.
			object value = (max != int.MaxValue) ? ((object)max) : ((object)StringResolver.ResolveString(1518505025));
			stringBuilder.Append(value);
			labelKills.text = _sb.ToString();
		}

		internal void Show()
		{
			base.gameObject.SetActive(true);
		}

		internal void UpdateHighScore(int highest)
		{
			labelHighStreak.text = highest.ToString();
		}

		internal void UpdateBar(float fillAmount)
		{
			// Speed is the fill change per second over sliderAnimationDuration, for example 0.2 to
			// 0.6 over 0.5 s gives 0.8 per second. Growing, the foreground moves at 0.8 and the
			// background at 1.6. Shrinking to 0.2, both move at -1.6. With no change, both speeds
			// are 0 and the sliders snap to the target.
			float num = (fillAmount - _fillAmount) / sliderAnimationDuration;
			_fillAmount = fillAmount;
			_growing = (num > 0f);
			if (!_growing)
			{
				_foreSpeed = num * backgroundDurationMultiplier;
				_backSpeed = num * backgroundDurationMultiplier;
			}
			else
			{
				_foreSpeed = num;
				_backSpeed = num * backgroundDurationMultiplier;
			}
		}

		internal void UpdateCrateIcons(CrateCategory previousCategory, CrateCategory current)
		{
			// Shifts icons one slot back and puts the new category's sprite in the next slot; the
			// parameter named current hides the field, hence this.current.
			previous.spriteName = this.current.spriteName;
			this.current.spriteName = next.spriteName;
			next.spriteName = CrateToSpriteName(current);
			_animation.Play();
			// Uses the enum value as an index, so audioEvents needs an entry for every category
			// that can be passed here.
			EventManager.Instance.PostEvent(audioEvents[(int)previousCategory], EventAction.PlaySound);
			awardCrateName.text = LootCrate.GetCrateName(previousCategory);
		}

		private void Update()
		{
			UpdateSlider(foregroundSlider, _foreSpeed);
			// While shrinking, the background waits until the foreground sits exactly on the
			// target. The exact float test holds because UpdateSlider clamps to _fillAmount or
			// assigns it directly.
			if (_growing || foregroundSlider.fillAmount == _fillAmount)
			{
				UpdateSlider(backgroundSlider, _backSpeed);
			}
		}

		private void UpdateSlider(UISprite slider, float speed)
		{
			// Moves by speed times frame time toward the target, clamped so it never overshoots. A
			// slider already at or past the target in the current direction snaps to it.
			if ((_growing && slider.fillAmount < _fillAmount) || (!_growing && slider.fillAmount > _fillAmount))
			{
				slider.fillAmount = ((!_growing) ? Mathf.Max(slider.fillAmount + speed * Time.deltaTime, _fillAmount) : Mathf.Min(slider.fillAmount + speed * Time.deltaTime, _fillAmount));
			}
			else
			{
				slider.fillAmount = _fillAmount;
			}
		}

		private string CrateToSpriteName(CrateCategory crate)
		{
			switch (crate)
			{
			case CrateCategory.Undefined:
				return StringResolver.ResolveString(1518505047);
			case CrateCategory.Rusty:
				return StringResolver.ResolveString(1518505061);
			case CrateCategory.Bronze:
				return StringResolver.ResolveString(1518505034);
			case CrateCategory.Silver:
				return StringResolver.ResolveString(1518504997);
			case CrateCategory.Gold:
				return StringResolver.ResolveString(1518504976);
			case CrateCategory.Diamond:
				return StringResolver.ResolveString(1518504961);
			case CrateCategory.Protonium:
				return StringResolver.ResolveString(1518505469);
			default:
				// Categories without a case get an empty sprite name.
				return string.Empty;
			}
		}

		private string CrateCategoryToName(CrateCategory crate)
		{
			switch (crate)
			{
			case CrateCategory.Undefined:
				// Undefined and unknown categories leave the label blank; the others look up
				// localized text in the string table.
				return string.Empty;
			case CrateCategory.Rusty:
				return StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518505451));
			case CrateCategory.Bronze:
				return StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518505434));
			case CrateCategory.Silver:
				return StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518505418));
			case CrateCategory.Gold:
				return StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518505402));
			case CrateCategory.Diamond:
				return StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518505384));
			case CrateCategory.Protonium:
				return StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518505369));
			default:
				return string.Empty;
			}
		}

		internal void UpdateCrateLabels(CrateCategory currentCategory, CrateCategory nextCategory)
		{
			currentAwardCrateName.text = CrateCategoryToName(currentCategory);
			nextAwardCrateName.text = CrateCategoryToName(nextCategory);
		}
	}
}
