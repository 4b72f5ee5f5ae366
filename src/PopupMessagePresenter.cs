/*
 * Shows a warning popup when an invalid placement is observed, using the text registered for that
 * placement type, and hides it after that type's visible time. Every auto-hide start and every
 * screen-change hide bumps autoHideId. A pending auto-hide checks the counter after each wait and
 * quits if it changed, so a screen change cancels it. SetPopupView must be called before any
 * placement event or screen change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mothership;
using Svelto.IoC;
using Svelto.Observer;
using UnityEngine;

internal sealed class PopupMessagePresenter : IDependencyInjectable
{
	public PopupMessagePresenter(InvalidPlacementObserver observerComponent)
	{
		this.observer = observerComponent;
		this.observer.AddAction(new ObserverAction<InvalidPlacementType>(this.OnInvalidPlacement));
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.Lifecycle.ScreenChanged += new Action(this.HidePopup);
	}

	[Inject]
	internal GameStateStore Lifecycle
	{
		private get
		{
			return this.gameStateStore;
		}
		set
		{
			this.gameStateStore = value;
		}
	}

	private void HidePopup()
	{
		this.autoHideId++;
		this.popupView.Hide();
	}

	private void OnInvalidPlacement(ref InvalidPlacementType value)
	{
		PopupMessageInfo popupMessageInfo;
		// Types with no registered info are ignored, and no new popup is shown while one is still
		// active.
		if (this.popupInfos.TryGetValue(value, out popupMessageInfo) && !this.popupView.IsActive())
		{
			string replaceStringWithInputActionKeyMap = StringTableBase<StringTable>.Instance.GetReplaceStringWithInputActionKeyMap(popupMessageInfo.Text);
			this.popupView.SetupMessage(replaceStringWithInputActionKeyMap, PopupMessageCategory.Warning);
			this.popupView.Show();
			TaskRunner.Instance.Run(this.AutoHide(popupMessageInfo.VisibleTime), true);
		}
	}

	private IEnumerator AutoHide(float value)
	{
		// Claims a new id; any later HidePopup or AutoHide call makes this one stale.
		int id = ++this.autoHideId;
		this.popupView.PlayAnimationIn();
		yield return new WaitForSeconds(value);
		if (id != this.autoHideId)
		{
			yield break;
		}
		this.popupView.PlayAnimationOut();
		yield return new WaitForSeconds(0.5f);
		if (id != this.autoHideId)
		{
			yield break;
		}
		this.popupView.Hide();
		yield break;
	}

	internal void SetPopupView(PopupMessageView value)
	{
		this.popupView = value;
	}

	internal void RegisterPopupInfos(PopupMessageInfo[] infos)
	{
		for (int i = 0; i < infos.Length; i++)
		{
			// Dictionary.Add throws on a duplicate type, so each type can be registered only once
			// across all calls.
			this.popupInfos.Add(infos[i].type, infos[i]);
		}
	}

	private Dictionary<InvalidPlacementType, PopupMessageInfo> popupInfos = new Dictionary<InvalidPlacementType, PopupMessageInfo>();

	private PopupMessageView popupView;

	private InvalidPlacementObserver observer;

	private GameStateStore gameStateStore;

	private int autoHideId;
}
