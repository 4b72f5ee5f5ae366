/*
 * Shows the local player's avatar picture. Show hides the view and requests the avatar selection;
 * on answer, ApplyAvatar sets either a decoded custom texture or a preset texture and reveals the
 * view. The preset table is loaded from Resources when dependencies are injected, and a ShowAPanel
 * button message runs LoadAvatarStateCommand instead.
 */
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class AvatarSelectionPresenter : IDependencyInjectable
{
	private PresetAvatarMap _presetAvatarMap;

	private AvatarViewLocalPlayer _avatarView;

	private IServiceRequestFactory _serviceRequestFactory;

	private CommandBuilder _serviceLocator;

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory
	{
		private get
		{
			return _serviceRequestFactory;
		}
		set
		{
			_serviceRequestFactory = value;
		}
	}

	[Inject]
	internal CommandBuilder ServiceLocator
	{
		private get
		{
			return _serviceLocator;
		}
		set
		{
			_serviceLocator = value;
		}
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		// The as cast leaves the map null if the resource is missing or of another type, and a
		// later preset lookup would then fail.
		_presetAvatarMap = Resources.Load(StringResolver.ResolveString(1518580663)) as PresetAvatarMap;
	}

	public void OnButtonPressed(object message)
	{
		// Only a boxed ButtonType passes this exact type check; any other message is ignored.
		if (message.GetType() == typeof(ButtonType))
		{
			ButtonType buttonType = (ButtonType)message;
			if (buttonType == ButtonType.ShowAPanel)
			{
				ShowAvatarPanel();
			}
		}
	}

	public void Show(AvatarViewLocalPlayer avatarView)
	{
		_avatarView = avatarView;
		// The view stays hidden until the answer arrives, and stays hidden if the request fails.
		HideAvatar();
		ServiceRequestFactory.Create<AvatarSelectionRequest>().SetAnswer(new ServiceAnswer<AvatarInfo>(OnAvatarInfoLoaded, delegate(ServiceBehaviour behaviour)
		{
			ErrorWindow.ShowServiceErrorWindow(behaviour);
		})).Execute();
	}

	internal void ApplyAvatar(AimState avatarState, SyncRequestData customAvatarData)
	{
		// HasTarget picks the custom image from the synced data; otherwise TargetId is read as the
		// preset number.
		if (avatarState.HasTarget)
		{
			ApplyCustomAvatar(customAvatarData);
		}
		else
		{
			ApplyPresetAvatar(avatarState.TargetId);
		}
		ShowAvatar();
	}

	private void ApplyCustomAvatar(SyncRequestData customAvatarData)
	{
		SetAvatarTexture(AvatarAtlasBuilder.DecodeAvatar(customAvatarData));
	}

	private void ApplyPresetAvatar(int presetId)
	{
		Texture2D mainTexture = _presetAvatarMap.GetPresetAvatar(presetId);
		SetAvatarTexture(mainTexture);
	}

	private void SetAvatarTexture(Texture2D texture)
	{
		_avatarView.Texture.mainTexture = texture;
	}

	private void ShowAvatarPanel()
	{
		ServiceLocator.Build<LoadAvatarStateCommand>().Execute();
	}

	private void ShowAvatar()
	{
		((Component)_avatarView).gameObject.SetActive(true);
	}

	private void HideAvatar()
	{
		((Component)_avatarView).gameObject.SetActive(false);
	}

	private void OnAvatarInfoLoaded(AvatarInfo avatarInfo)
	{
		ApplyAvatar(avatarInfo.selection, avatarInfo.customAvatarData);
	}
}
