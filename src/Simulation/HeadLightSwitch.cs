/*
 * Turns a headlight's light, projector and lens flare on or off by registering SetLight with the
 * injected IGroundState, which then calls it with the on or off value. Start makes the first
 * connection and sets _initialized. After that, disabling the object disconnects, enabling it
 * reconnects, and SetVisible connects or disconnects on request.
 */
using UnityEngine;
using Svelto.IoC;

namespace Simulation
{
	public class HeadLightSwitch : MonoBehaviour
	{
		public Light light;
		public Projector projector;
		public LensFlare lensFlare;

		private bool _initialized;

        [Inject]
        internal IGroundState headLightManager { private get; set; }

		private void Start()
		{
            headLightManager.Connect(this, SetLight);
            _initialized = true;
  	    }

		void OnEnable()
		{
			// Unity calls OnEnable before Start. Without this flag the first enable would connect
			// before Start, and Start would connect a second time.
			if (_initialized)
			{
                headLightManager.Connect(this, SetLight);
            }
		}

		private void OnDisable()
		{
			if (_initialized)
			{
                headLightManager.Disconnect(this, SetLight);
			}
	    }

		public void SetVisible(bool visible)
		{
            if (visible)
            {
                headLightManager.Connect(this, SetLight);
            }
            else
            {
                headLightManager.Disconnect(this, SetLight);
            }

        }

		/// <summary>
		/// Each of the three parts is optional and skipped when unassigned. The sound event is
		/// posted on every call, whether the light turns on or off.
		/// </summary>
		void SetLight(bool value)
		{
			if (light != null)
			{
				light.enabled = value;
			}
			if (projector != null)
			{
				projector.enabled = value;
			}
			if (lensFlare != null)
			{
				lensFlare.enabled = value;
			}
			if (gameObject != null)
			{
				Fabric.EventManager.Instance.PostEvent (StringResolver.ResolveString(1518508427), Fabric.EventAction.PlaySound, (object)null, gameObject);
			}
		}
	}
}
