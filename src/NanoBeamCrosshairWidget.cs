/*
 * Nano beam crosshair that adds a range indicator to the base crosshair and shows it only while
 * the weapon is zoomed in. Each Update runs the base update first and then syncs the indicator.
 */
using UnityEngine;

internal sealed class NanoBeamCrosshairWidget : CrosshairViewBase
{
	internal NanoBeamCrosshairWidget(CrosshairWidget crosshairWidget, CrosshairView crosshairView, float maxRange) : base(crosshairWidget.NanoBeamCrosshair.Default, crosshairWidget.NanoBeamCrosshair.Damage, crosshairWidget.NanoBeamCrosshair.ShieldHit, crosshairWidget.NanoBeamCrosshair.NoFire, null, crosshairView, crosshairWidget, maxRange)
	{
		this.rangeIndicator = crosshairWidget.NanoBeamCrosshair.RangeIndicator;
	}

	internal override void Update()
	{
		base.Update();
		this.updateNanobeamRangeIndicator();
	}

	private void updateNanobeamRangeIndicator()
	{
		// SetActive is called only when the zoom state differs from the cached flag, not on every
		// frame.
		if (WeaponState.isZoomedIn() != this.rangeIndicatorShowing)
		{
			this.rangeIndicatorShowing = WeaponState.isZoomedIn();
			this.rangeIndicator.SetActive(this.rangeIndicatorShowing);
		}
	}

	private GameObject rangeIndicator;

	private bool rangeIndicatorShowing;
}
