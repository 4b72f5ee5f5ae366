/*
 * CPU load and power gauge made of sliders and labels. It hands itself to the injected
 * CpuPowerGaugeController, which then sets the values, labels and valid or invalid colours through
 * the internal members. Each frame it keeps the add-power slider from falling below the load
 * slider, and forces the sliders to refresh whenever the screen width changes.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership.GUI
{
    public sealed class HUDCPUPowerGauge : MonoBehaviour, IDependencyInjectable
	{
		public UILabel cpuLoadLabel;
		public UILabel cpuPowerLabel;
		public UISlider cpuLoadSlider;
		public UISlider cpuPowerSlider;
		public UISlider cpuAddPowerSlider;
		
		public AnimatedColor cpuLoadColor;
		public AnimatedColor addCpuColor;
		public UISprite addCpuArrow;
		
		public float tweenDuration = 0.5f;
		public Color validColor = Color.white;
		/// <summary>
		/// 233/255 is about 0.91, a strong red.
		/// </summary>
		public Color invalidColor = new Color (233 / 255f, 0, 0);
		
		/// <summary>
		/// Starts at 0, so the first Update refreshes the sliders for any nonzero screen width.
		/// </summary>
		private int _lastWidth = 0;

		void IDependencyInjectable.OnDependenciesInjected ()
		{
			presenter.SetGauge(this);
		}

		[Inject]
		internal CpuPowerGaugeController presenter { private get; set; }
		
		void UpdateHUD ()
		{
			cpuPowerSlider.ForceUpdate();
			cpuLoadSlider.ForceUpdate();
			cpuAddPowerSlider.ForceUpdate();
		}
		
		internal float AddCpuPowerSliderValue
		{ 
			get 
			{
				return cpuAddPowerSlider.value;
			}
			set 
			{
				cpuAddPowerSlider.value = value;
			}
				
		}
		
		internal void SetCpuPowerSliderValue(float value)
		{ 
			cpuPowerSlider.value = value;
		}
		
		internal float CpuLoadSliderValue 
		{
			get 
			{
				return cpuLoadSlider.value;
			}
			set 
			{
				cpuLoadSlider.value = value;
			}
		}
				
		internal void SetCpuPowerLabel(string value)
		{
			cpuPowerLabel.text = value;
		}
	
		internal void SetCpuLoadLabel(string value)
		{
			cpuLoadLabel.text = value;
		}
		
		internal void SetInvalidState(bool isInvalid)
		{
			cpuLoadColor.color = isInvalid ? invalidColor : validColor;
		}
		
		internal void SetAddCpuPowerInvalidState(bool isInvalid)
		{
			// In the valid state these elements go back to white, not to validColor.
			addCpuColor.color = isInvalid ? invalidColor : Color.white;
			
			addCpuArrow.color = isInvalid ? invalidColor : Color.white;
		}
		
		void Update () 
		{
			if (cpuAddPowerSlider.value < cpuLoadSlider.value)
				cpuAddPowerSlider.value = cpuLoadSlider.value;
			
			if (_lastWidth != Screen.width)
			{
				UpdateHUD();
				_lastWidth = Screen.width;
			}
		}
	}
}
