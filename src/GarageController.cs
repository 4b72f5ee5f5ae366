/// <summary>
/// Coordinates loadout actions in the garage. The constructor fills the injected properties from
/// the container and then registers itself with PresenterRegistry, which needs that injection done
/// first. SetActiveLoadout changes the current slot through GarageSlotPresenter, and LoadLoadout
/// sends a SelectLoadoutRequest. RenameLoadout renames the slot locally and, when that succeeds,
/// shows a loading message and sends a RenameLoadoutRequest. Both the success and the failure
/// answer clear the loading message.
/// </summary>
internal sealed class GarageController
{
	private global::GarageSlotPresenter garageModel;

	private global::CheatDetector presenterRegistry;

	private global::Svelto.ServiceLayer.IServiceRequestFactory requestFactory;

	private global::IGameplayService profileService;

	private global::Mothership.LoadingIconPresenter loadingIcon;

	[global::Svelto.IoC.Inject]
	internal global::GarageSlotPresenter GarageModel
	{
		private get
		{
			return this.garageModel;
		}
		set
		{
			this.garageModel = value;
		}
	}

	[global::Svelto.IoC.Inject]
	internal global::CheatDetector PresenterRegistry
	{
		private get
		{
			return this.presenterRegistry;
		}
		set
		{
			this.presenterRegistry = value;
		}
	}

	[global::Svelto.IoC.Inject]
	internal global::Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	[global::Svelto.IoC.Inject]
	internal global::IGameplayService ProfileService
	{
		private get
		{
			return this.profileService;
		}
		set
		{
			this.profileService = value;
		}
	}

	[global::Svelto.IoC.Inject]
	internal global::Mothership.LoadingIconPresenter LoadingIcon
	{
		private get
		{
			return this.loadingIcon;
		}
		set
		{
			this.loadingIcon = value;
		}
	}

	public GarageController(global::Svelto.IoC.IContainer container)
	{
		container.Inject<global::GarageController>(this);
		this.PresenterRegistry.RegisterGarageController(this);
	}

	public void SetActiveLoadout(uint weaponId)
	{
		// Selecting the slot that is already current does nothing, so the rename, save and
		// garage-open steps run only on a real change.
		if (weaponId == this.GarageModel.GetCurrentSlotId())
		{
			return;
		}
		this.GarageModel.SelectTargetSlot(weaponId);
		this.GarageModel.ReapplyCurrentName();
		this.GarageModel.SaveActiveSlot();
		this.GarageModel.OpenGarage();
	}

	public void LoadLoadout(uint currentBuildID)
	{
		global::SelectLoadoutRequest request = this.RequestFactory.Create<global::SelectLoadoutRequest, uint>(currentBuildID);
		request.Execute();
	}

	public void RenameLoadout(string name)
	{
		// The server request is sent only when the local rename returns true; on false nothing is
		// shown or sent.
		if (this.GarageModel.RenameCurrentSlot(name))
		{
			this.LoadingIcon.NotifyLoading(global::StringResolver.ResolveString(1518536467));
			global::RenameLoadoutRequest request = this.RequestFactory.Create<global::RenameLoadoutRequest, global::LoadoutRequestData>(new global::LoadoutRequestData(this.GarageModel.GetCurrentSlotId(), name));
			// On success, OnLoadoutRenamed clears the loading message. On failure an error window
			// is shown and the message is cleared, and the delegate passed to the window shows the
			// message again when the window invokes it.
			request.SetAnswer(new global::Svelto.ServiceLayer.ServiceAnswer<string>(new global::System.Action<string>(this.OnLoadoutRenamed), delegate(global::Svelto.ServiceLayer.ServiceBehaviour behaviour)
			{
				global::ErrorWindow.ShowServiceErrorWindow(behaviour, delegate
				{
					this.LoadingIcon.NotifyLoading(global::StringResolver.ResolveString(1518536467));
				});
				this.LoadingIcon.NotifyLoadingDone();
			}));
			request.Execute();
		}
	}

	private void OnLoadoutRenamed(string weaponName)
	{
		// The string from the answer is not used; only the loading message is cleared.
		this.LoadingIcon.NotifyLoadingDone();
	}
}
