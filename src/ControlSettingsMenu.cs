/*
 * Keeps a control type per garage slot and shows it in a robot settings view. LoadControlSettings
 * fills the per-slot map; a slot switch, subscribed on injection, or OpenSettingsFor selects a
 * slot and resolves its type, and ConfirmSettings reads the drop-down choice back. Whenever a
 * slot's type is defaulted or changed, a ControlParameters request is sent through the service
 * factory, and its answer only logs. SetSettingsView must be called before any method that uses
 * the view.
 */
using System;
using System.Collections.Generic;
using Mothership;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ControlSettingsMenu : IDependencyInjectable
{
	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.SlotEvents.SubscribeSlotSwitched(new Action<uint>(this.OnSelectionOfDynamicRobot));
	}

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	internal VoiceSystem InputDetector { private get; set; }

	[Inject]
	internal GarageSlotPresenter SlotEvents { private get; set; }

	private RobotSettingsView _robotSettingsView
	{
		get
		{
			return this._robotSettignsView;
		}
	}

	public void SetSettingsView(RobotSettingsView robotSettingsView)
	{
		this._robotSettignsView = robotSettingsView;
	}

	public void LoadControlSettings(FasterList<GarageSlotDependency> garageSlotDependenies)
	{
		// Replaces every stored entry; Dictionary.Add throws if the list names the same slot
		// twice.
		this._garageSlotDependency.Clear();
		for (int i = 0; i < garageSlotDependenies.Count; i++)
		{
			this._garageSlotDependency.Add(garageSlotDependenies[i].garageSlot, garageSlotDependenies[i].controlSetting);
		}
	}

	public void PopulateDropDown()
	{
		this._settingStrings.Clear();
		// The order of these two strings sets the index mapping used by GetIndex and
		// ConfirmSettings: entry 0 stands for ControlType value 0, entry 1 for value 1.
		this._settingStrings.Add(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518548514)));
		this._settingStrings.Add(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518548481)));
		this._robotSettingsView.SetNewControlDropDownSettings(this._settingStrings, this._controlType);
	}

	public void OpenSettingsFor(uint garageSlotID)
	{
		this.OnSelectionOfDynamicRobot(garageSlotID);
		this._robotSettingsView.ShowSettingsMenu(this._controlType);
	}

	private void OnSelectionOfDynamicRobot(uint garageSlotID)
	{
		this._selectedSlotId = garageSlotID;
		this._controlType = ControlType.NotSet;
		// TryGetValue writes straight into _controlType and overwrites the NotSet value. The slot
		// is defaulted when it has no entry, or when its stored value is neither KeyboardControl
		// nor 0.
		if (!this._garageSlotDependency.TryGetValue(garageSlotID, out this._controlType) || (this._controlType != ControlType.KeyboardControl && (int)this._controlType != 0))
		{
			this.SetDefaultControlType();
		}
	}

	private void SetDefaultControlType()
	{
		// The default is value 1 when the input detector reports it is enabled and 0 otherwise; it
		// is stored for the slot and sent in a request straight away.
		this._controlType = (ControlType)(this.InputDetector.IsEnabled() ? 1 : 0);
		this._garageSlotDependency[this._selectedSlotId] = this._controlType;
		this.OnSwitchControllSettings();
	}

	public void ConfirmSettings()
	{
		// Drop-down text that matches neither string maps to index 0.
		int index = this.GetIndex(this._robotSettingsView.controlTypeSelection);
		ControlType controlType = (ControlType)index;
		// A request is sent only when the slot has no entry or the choice differs from the stored
		// value; the menu is hidden either way.
		if (!this._garageSlotDependency.ContainsKey(this._selectedSlotId) || controlType != this._garageSlotDependency[this._selectedSlotId])
		{
			this._controlType = (ControlType)index;
			this._garageSlotDependency[this._selectedSlotId] = controlType;
			this.OnSwitchControllSettings();
		}
		this._robotSettingsView.HideSettingsMenu();
	}

	private void OnSwitchControllSettings()
	{
		IRequestInjectable serviceRequest = this.RequestFactory.Create<IRequestInjectable, ControlParameters>(new ControlParameters(this._selectedSlotId, this._controlType));
		ServiceAnswer<ControlType> serviceAnswer = new ServiceAnswer<ControlType>(new Action<ControlType>(this.AcceptedControllerSwicht), delegate(ServiceBehaviour behaviour)
		{
			Utility.Console.Log(StringResolver.ResolveString(1518548962));
		});
		serviceRequest.SetAnswer(serviceAnswer);
		serviceRequest.Execute();
	}

	private void AcceptedControllerSwicht(ControlType controlType)
	{
		Utility.Console.Log(StringResolver.ResolveString(1518548933));
	}

	/// <summary>
	/// Linear search by exact string equality; no match returns 0, the same as the first entry.
	/// </summary>
	private int GetIndex(string tag)
	{
		int num = 0;
		for (num = 0; num < this._settingStrings.Count; num++)
		{
			if (this._settingStrings[num] == tag)
			{
				return num;
			}
		}
		return 0;
	}

	private uint _selectedSlotId;

	private ControlType _controlType;

	private Dictionary<uint, ControlType> _garageSlotDependency = new Dictionary<uint, ControlType>();

	private List<string> _settingStrings = new List<string>();

	/// <summary>
	/// Null until SetSettingsView is called; read through the _robotSettingsView property.
	/// </summary>
	private RobotSettingsView _robotSettignsView;
}
