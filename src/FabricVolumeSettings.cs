/// <summary>
/// Links an injected audio settings object to three Fabric volume groups. InitializeAndSet, called
/// after injection, keeps the groups and subscribes ApplyVolumes to settings changes. It then loads
/// stored volumes into the groups, or seeds the store from the groups' current volumes. In both
/// cases it sends the master and music volumes to the notifier. With no settings injected it does
/// nothing and the groups stay unset.
/// </summary>
internal sealed class FabricVolumeSettings : IFabricVolumeSettings {
	/* Fields */
	private Fabric.GroupComponent _masterGroup;
	private Fabric.GroupComponent _musicGroup;
	private Fabric.GroupComponent _effectsGroup;
	private AudioSettings _settings;
	private FloatPairNotifier _soundSettingsEvent;

	/* Properties */
	[Svelto.IoC.Inject] internal AudioSettings VolumeSettings {
		private get { return _settings; }
		set { _settings = value; }
	}

	[Svelto.IoC.Inject] internal FloatPairNotifier VolumeStore {
		private get { return _soundSettingsEvent; }
		set { _soundSettingsEvent = value; }
	}

	/* Methods */
	public void InitializeAndSet( Fabric.GroupComponent master, Fabric.GroupComponent music, Fabric.GroupComponent effects ) {

		if( _settings != null ) {
			this._masterGroup = master;
			this._musicGroup = music;
			this._effectsGroup = effects;

			// subscribe for future changes to when the audio settings asset is modified
			_settings.AddListener( ApplyVolumes );

			// SAVE SETTINGS IF THEY DONT EXIST
			if( _settings.HasStoredValues() ) {
				// Stored values replace whatever volumes the groups were set up with.
				this._masterGroup.Volume = _settings.GetMasterVolume();
				this._musicGroup.Volume = _settings.GetMusicVolume();
				this._effectsGroup.Volume = _settings.GetEffectsVolume();
				_soundSettingsEvent.Notify( this._masterGroup.Volume, this._musicGroup.Volume );
			} else {
				// With nothing stored yet, the groups' current volumes become the saved values.
				_settings.SetAll( master.Volume, music.Volume, effects.Volume );
				_soundSettingsEvent.Notify( master.Volume, music.Volume );
			}
		}

	}

	/// <summary>
	/// Saves the settings.
	/// </summary>
	public void SaveSettings() {
		if( _settings != null )
			_settings.Save();
	}

	/// <summary>
	/// Runs as the settings listener on each change. It sets the groups directly and does not
	/// notify the volume store.
	/// </summary>
	public void ApplyVolumes( float masterVol, float musicVol, float effectsVol ) {
		this._masterGroup.Volume = masterVol;
		this._musicGroup.Volume = musicVol;
		this._effectsGroup.Volume = effectsVol;
	}

}
