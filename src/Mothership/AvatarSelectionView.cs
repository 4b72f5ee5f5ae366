/*
 * Avatar selection view that passes itself to an injected AvatarPresenter and forwards button
 * signals and the Escape key to it, leaving the presenter to do the work.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	public class AvatarSelectionView : MonoBehaviour, IDependencyInjectable, IChainListener
	{
		public GameObject[] PresetAvatarGameObjects; 

		public GameObject CustomAvatarGameObjectHasUploaded;

		public GameObject CustomAvatarGameObjectNotUploadedHasPremium;

		public GameObject CustomAvatarGameObjectNotUploadedNoPremium;

		public GameObject UploadButtonGameObject;

		public GameObject BuyPremiumButtonGameObject;

		public UITexture[] CustomAvatarPreviewTextures;

		public Texture2D CustomAvatarButtonDefaultTexture;

		public Texture2D CustomAvatarPreviewDefaultTexture;

		void IDependencyInjectable.OnDependenciesInjected ()
		{
			// Presenter is injected before this runs, so passing this view lets it use the public
			// GameObjects and textures above.
			Presenter.Initialize(this);
		}

		void IChainListener.Listen(object args)
		{
			Presenter.OnButtonClicked(args);
		}

		[Inject] internal AvatarSelectionPresenter2 Presenter { private get; set; }

		public void Update ()
		{
			// Polled every frame, so Escape closes the view whenever this component is enabled.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Presenter.CloseView();
			}
		}
	}
}
