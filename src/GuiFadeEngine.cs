/*
 * Fades a group of GUI elements toward alpha 0 while the minimap ping context is active and back
 * toward 1 otherwise. Components arrive through Add and Remove, and Tick does nothing until a fade
 * component is present.
 */
using System;
using Svelto.ES.Legacy;
using Svelto.Ticker;

internal sealed class GuiFadeEngine : IEngine, ITickable, ITickableBase
{
	public GuiFadeEngine()
	{
	}

	public Type[] AcceptedComponents()
	{
		return new Type[]
		{
			typeof(IFadeGuiElementsComponent),
			typeof(Simulation.IMiniMapViewComponent)
		};
	}

	public void Add(IComponent component)
	{
		if (component is IFadeGuiElementsComponent)
		{
			this.fadeElements = (component as IFadeGuiElementsComponent);
			this.hasFadeElements = true;
		}
		else if (component is Simulation.IMiniMapViewComponent)
		{
			this.miniMapView = (component as Simulation.IMiniMapViewComponent);
		}
	}

	public void Remove(IComponent component)
	{
		if (component is IFadeGuiElementsComponent)
		{
			this.fadeElements = null;
			this.hasFadeElements = false;
		}
		else if (component is Simulation.IMiniMapViewComponent)
		{
			this.miniMapView = null;
		}
	}

	public void Tick(float deltaTime)
	{
		if (!this.hasFadeElements)
		{
			return;
		}
		float num;
		if (this.miniMapView.GetIsPingContextActive())
		{
			num = 0f;
		}
		else
		{
			num = 1f;
		}
		float currentAlpha = this.fadeElements.GetCurrentAlpha();
		// Lerps from the current alpha with a growing factor: alpha 1, target 0 and factor 0.08
		// give 0.92. Once the factor reaches 1, the clamped Lerp lands exactly on the target, and
		// the next tick resets the factor to 0. Reversing the target mid-fade keeps the factor
		// already accumulated.
		if (currentAlpha != num)
		{
			this.fadeElements.SetCurrentAlpha(UnityEngine.Mathf.Lerp(currentAlpha, num, this.fadeProgress));
			this.fadeProgress += UnityEngine.Time.deltaTime * this.fadeElements.GetFadeAwaySpeed();
		}
		else
		{
			this.fadeProgress = 0f;
		}
	}

	private IFadeGuiElementsComponent fadeElements;

	private Simulation.IMiniMapViewComponent miniMapView;

	private float fadeProgress;

	private bool hasFadeElements;
}
