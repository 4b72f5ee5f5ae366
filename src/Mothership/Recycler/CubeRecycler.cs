/*
 * Root of the recycling screen. On Start it registers itself with the injected tracker under
 * screenType, then hides. Listen forwards recycle signals down its own hierarchy through a new
 * SignalChain. Show activates the screen and broadcasts a RecycleRequestSignal to its children.
 */
using UnityEngine;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.SignalChain;
using Svelto.ServiceLayer;

namespace Mothership.Recycler
{
	public sealed class CubeRecycler : MonoBehaviour, IChainRoot
	{
		public ScreenType screenType;

		[Inject]
		internal AchievementTracker presenter
		{
			private get;
			set;
		}

		bool _isActive = false;
		Transform gameContext;
		void Start ()
		{
			presenter.AddScreen(screenType, this);
			Hide ();
		}

		public void Listen (object eventData)
		{
			// Only these five recycle signal types are forwarded; any other event is dropped.
			if (eventData is RecycleCompletedSignal || eventData is RecycleCancelledSignal || eventData is RecycleRequestSignal || eventData is RecyclerCommand || eventData is RecycleResultSignal)
			{
				new SignalChain (transform).Broadcast<object> (eventData);
			}
		}

		public void Show ()
		{
			_isActive = true;
			// The screen is activated first, then the request is broadcast to the children under
			// this transform.
			gameObject.SetActive (true);
			var recycleRequest = new RecycleRequestSignal ();
			new SignalChain (transform).Broadcast<RecycleRequestSignal> (recycleRequest);
		}

		public void Hide ()
		{
			_isActive = false;
			gameObject.SetActive (false);
		}

		public bool IsActive()
		{
			return _isActive;
		}
	}
}
