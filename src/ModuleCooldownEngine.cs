using System;
using System.Collections.Generic;
using UnityEngine;
using Svelto.ES;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using Simulation;
using NetworkEvents;

sealed class ModuleCooldownEngine : INodeEngine<INode>, INodesEngine, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, Svelto.Ticker.ITickable
{
    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    [Inject]
    internal ITargetRegistry TargetQuery { private get; set; }

    [Inject]
    internal PowerAccounting PowerDisplay { private get; set; }

    [Inject]
    internal NetworkEventSender BroadcastSender { private get; set; }

    [Inject]
    internal CooldownEventHub CooldownEvents { private get; set; }

    public ModuleCooldownEngine(ModuleSelectedObserver moduleSelectedObserver)
    {
        _moduleSelectedObserver = moduleSelectedObserver;
    }

    public void OnFrameworkDestroyed()
    {
        _moduleSelectedObserver.RemoveAction(new ObserverAction<ItemCategory>(OnPowerBarModuleClicked));
        CooldownEvents.unregisterUseModuleCallback(OnPowerBarModuleUsedActivate);
    }

    public void OnFrameworkInitialized()
    {
        _moduleReadyToUse[ItemCategory.TeleportModule] = true;
        _moduleReadyToUse[ItemCategory.ShieldModule] = true;
        _moduleReadyToUse[ItemCategory.CloakModule] = true;
        _moduleCooldown[ItemCategory.TeleportModule] = 0f;
        _moduleCooldown[ItemCategory.ShieldModule] = 0f;
        _moduleCooldown[ItemCategory.CloakModule] = 0f;
        _manaCost[ItemCategory.TeleportModule] = 0f;
        _manaCost[ItemCategory.ShieldModule] = 0f;
        _manaCost[ItemCategory.CloakModule] = 0f;
        _actualCoolDownTimer[ItemCategory.TeleportModule] = 0.0f;
        _actualCoolDownTimer[ItemCategory.ShieldModule] = 0.0f;
        _actualCoolDownTimer[ItemCategory.CloakModule] = 0.0f;

        _moduleSelectedObserver.AddAction(new ObserverAction<ItemCategory>(OnPowerBarModuleClicked));
        CooldownEvents.registerUseModuleCallback(OnPowerBarModuleUsedActivate);
        RequestModuleInfoFromServer();
    }

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(WeaponOwnerNode2), typeof(PowerBarNode), typeof(HardwareHealthStatusNode) };
    }

    public void Add(INode item)
    {
        if (item is WeaponOwnerNode2)
        {
            var node = (item as WeaponOwnerNode2);
            TeleportModuleItem module = node.ownership;
            IWeaponOwnerComponent owner = node.weaponOwner;

            if (owner.weaponOwnedByMe)
            {
                ItemCategory category = module.GetCategory();
                if (!_localModules.ContainsKey(category))
                {
                    _localModules.Add(category, new List<TeleportModuleItem>());
                }
                _localModules[category].Add(module);
            }
            else
            {
                int ownerId = owner.ownerId;
                ItemCategory category = module.GetCategory();

                Dictionary<ItemCategory, List<TeleportModuleItem>> modulesByCategory;
                if (!_modulesFromOtherMachines.TryGetValue(ownerId, out modulesByCategory))
                {
                    modulesByCategory = new Dictionary<ItemCategory, List<TeleportModuleItem>>();
                    _modulesFromOtherMachines[ownerId] = modulesByCategory;
                }

                List<TeleportModuleItem> modules;
                if (!modulesByCategory.TryGetValue(category, out modules))
                {
                    modules = new List<TeleportModuleItem>();
                    modulesByCategory[category] = modules;
                }
                modules.Add(module);
            }

            _playerModules.Add(node.ID, node);
        }
        else if (item is PowerBarNode)
        {
            _powerBar = (item as PowerBarNode).powerBarDataComponent;
        }
        else if (item is HardwareHealthStatusNode)
        {
            var healthNode = (item as HardwareHealthStatusNode);
            if (healthNode.itemDescriptorComponent.itemDescriptor is ModuleDescriptor)
            {
                healthNode.healthStatusComponent.weaponDestroyed.subscribers += OnModuleDestroyed;
                healthNode.healthStatusComponent.weaponEnabled.subscribers += OnModuleEnabled;
            }
        }
    }

    public void Remove(INode item)
    {
        if (item is WeaponOwnerNode2)
        {
            var node = (item as WeaponOwnerNode2);
            TeleportModuleItem module = node.ownership;

            if (node.weaponOwner.weaponOwnedByMe)
            {
                ItemCategory category = module.GetCategory();
                _localModules[category].Remove(module);
            }

            _playerModules.Remove(node.ID);
        }
        else if (item is PowerBarNode)
        {
            _powerBar = null;
        }
        else if (item is HardwareHealthStatusNode)
        {
            var healthNode = (item as HardwareHealthStatusNode);
            healthNode.healthStatusComponent.weaponDestroyed.subscribers -= OnModuleDestroyed;
            healthNode.healthStatusComponent.weaponEnabled.subscribers -= OnModuleEnabled;
        }
    }

    public void Tick(float deltaSec)
    {
        foreach (var categoryModules in _localModules)
        {
            List<TeleportModuleItem> modules = categoryModules.Value;
            ItemCategory category = categoryModules.Key;

            if (!_readyModules.ContainsKey(category))
            {
                _readyModules.Add(category, new List<TeleportModuleItem>());
            }

            for (int i = 0; i < modules.Count; i++)
            {
                TeleportModuleItem module = modules[i];
                float timer = _actualCoolDownTimer[category];

                if (CanStopCooldown(category, module, timer))
                {
                    module.SetReady(true);
                    BroadcastSender.SendEvent(NetworkEvent.BroadcastActivateReadyEffect, _messageBuilder.Build(true, TargetQuery.GetLocalPlayerId(), i, category));

                    _readyModules[category].Add(module);
                }
            }

            UpdateButtonState(category);
        }
    }

    #region PRIVATE

    private void RequestModuleInfoFromServer()
    {
        var request = RequestFactory.Create<WeaponStatsRequest>();
        request.SetAnswer(new ServiceAnswer<System.Collections.Generic.IDictionary<int, WeaponStatsData>>(this.OnModuleInfoRequestComplete, OnModuleInfoRequestFailed));
        request.Execute();
    }

    private void OnModuleInfoRequestComplete(System.Collections.Generic.IDictionary<int, WeaponStatsData> statsData)
    {
        WeaponStatsData teleportModuleData = statsData[ItemDescriptorKey.GenerateKey(ItemCategory.TeleportModule, ItemSize.Medium)];
        _moduleCooldown[ItemCategory.TeleportModule] = teleportModuleData.cooldownBetweenShots;
        _manaCost[ItemCategory.TeleportModule] = teleportModuleData.manaCost;

        WeaponStatsData shieldModuleData = statsData[ItemDescriptorKey.GenerateKey(ItemCategory.ShieldModule, ItemSize.Medium)];
        _moduleCooldown[ItemCategory.ShieldModule] = shieldModuleData.cooldownBetweenShots;
        _manaCost[ItemCategory.ShieldModule] = shieldModuleData.manaCost;

        WeaponStatsData cloakModuleData = statsData[ItemDescriptorKey.GenerateKey(ItemCategory.CloakModule, ItemSize.Medium)];
        _moduleCooldown[ItemCategory.CloakModule] = cloakModuleData.cooldownBetweenShots;
        _manaCost[ItemCategory.CloakModule] = cloakModuleData.manaCost;
    }

    private static void OnModuleInfoRequestFailed(ServiceBehaviour behaviour)
    {
        if (behaviour.exceptionThrown != null)
        {
            Debug.LogException(behaviour.exceptionThrown);
        }
        else
        {
            Debug.LogException(new Exception(StringResolver.ResolveString(1518508796)));
        }

        ErrorWindow.ShowServiceErrorWindow(behaviour);
    }

    #region PlayerObservers

    public void SetWeaponEnabled(bool enabled, int playerID, int moduleCategoryID, ItemCategory moduleCategory)
    {
        if (_modulesFromOtherMachines.ContainsKey(playerID))
        {
            _modulesFromOtherMachines[playerID][moduleCategory][moduleCategoryID].SetReady(enabled);
        }
    }

    #endregion

    #region ButtonObservers

    private void OnPowerBarModuleUsedActivate(ItemCategory category, int matchId)
    {
        _actualCoolDownTimer[category] = 0f;
        _powerBar.powerValue += _manaCost[category];
        PowerDisplay.sendModuleActivateToServer(category);
        _allowSendModuleActivateToServer = true;
    }

    private void OnPowerBarModuleClicked(ref ItemCategory category)
    {
        bool isShieldOrCloak = category == ItemCategory.ShieldModule || category == ItemCategory.CloakModule;
        
        if (_readyModules.ContainsKey(category) && _readyModules[category].Count > 0)
        {
            _allowSendModuleActivateToServer = false;
            TeleportModuleItem moduleNode = _readyModules[category][0];
            if (!moduleNode.IsDisabled())
            {
                if ((_powerBar.powerValue - _manaCost[category]) >= 0 || (isShieldOrCloak && moduleNode.IsNetworkShieldConsumed()))
                {
                    if (!moduleNode.IsNetworkShieldConsumed())
                    {
                        _powerBar.powerValue -= _manaCost[category];
                        moduleNode.SetReady(false);

                        int pp = _localModules[category].IndexOf(moduleNode);
                        BroadcastSender.SendEvent(NetworkEvent.BroadcastActivateReadyEffect, _messageBuilder.Build(false, TargetQuery.GetLocalPlayerId(), pp, category));
                    }

                    moduleNode.SetWeaponIndex(_localModules[category].IndexOf(moduleNode));
                    if (isShieldOrCloak)
                    {
                        moduleNode.SetCloakOrShieldActive(!moduleNode.IsNetworkShieldConsumed());
                    }

                    if (!moduleNode.IsNetworkShieldConsumed() && !_allowSendModuleActivateToServer)
                    {
                        SendModuleActivateToServer(category, moduleNode);
                    }

                }
                else
                {
                    if (_powerBar.powerValue - _manaCost[category] < 0)
                    {
                        PowerDisplay.sendModuleNotEnoughPower(category);
                        _powerBar.PlayNotEnoughPowerAnimation();
                        Fabric.EventManager.Instance.PostEvent(StringResolver.ResolveString(1518507200), Fabric.EventAction.PlaySound);
                    }
                }
            }
        }
        else if (category != ItemCategory.CloakModule && category != ItemCategory.ShieldModule)
        {
            Fabric.EventManager.Instance.PostEvent(StringResolver.ResolveString(1518507185), Fabric.EventAction.PlaySound);
        }
    }

    #endregion

    private void SendModuleActivateToServer(ItemCategory category, TeleportModuleItem moduleNode)
    {
        _readyModules[category].Remove(moduleNode);
        if (_readyModules[category].Count == 0)
        {
            _actualCoolDownTimer[category] = Time.realtimeSinceStartup;
            PowerDisplay.sendModuleEnabled(category, false);
            PowerDisplay.sendModuleCooldown(category, _moduleCooldown[category]);
            _moduleReadyToUse[category] = false;
        }
    }

    private void OnModuleDestroyed(IWeaponHealthStatusComponent healthComponent, int weaponId)
    {
        WeaponOwnerNode2 moduleNode;
        if (_playerModules.TryGetValue(weaponId, out moduleNode))
        {
            TeleportModuleItem module = moduleNode.ownership;
            ItemCategory category = module.GetCategory();
            if (_readyModules.ContainsKey(category))
            {
                _readyModules[category].Remove(module);
            }
            _brokenModulesCollection.Add(module);
        }
    }

    private void OnModuleEnabled(IWeaponHealthStatusComponent healthComponent, int weaponId)
    {
        WeaponOwnerNode2 moduleNode;
        if (_playerModules.TryGetValue(weaponId, out moduleNode))
        {
            TeleportModuleItem module = moduleNode.ownership;
            _brokenModulesCollection.Remove(module);
        }
    }

    private void UpdateButtonState(ItemCategory category)
    {
        if (_powerBar != null)
        {
            float manaValue = _manaCost[category];
            if (_powerBar.powerValue - manaValue >= 0 && _readyModules[category].Count > 0 && !_moduleReadyToUse[category])
            {
                PowerDisplay.sendModuleEnabled(category, true);
                _moduleReadyToUse[category] = true;
            }
            else if (_moduleReadyToUse[category] && (_powerBar.powerValue - manaValue < 0))
            {
                PowerDisplay.sendModuleEnabled(category, false);
                _moduleReadyToUse[category] = false;
            }
        }
    }

    private bool CanStopCooldown(ItemCategory category, TeleportModuleItem module, float timer)
    {
        return (timer == 0f || Time.realtimeSinceStartup - timer >= _moduleCooldown[category]) &&      // is coolDown timer over?
                (!_readyModules[category].Contains(module) &&
                _readyModules[category].Count < 1) &&
                !_brokenModulesCollection.Contains(module);                                            // is that particular module not broken
    }

    #endregion

    #region PRIVATE MEMBERS

    private bool _allowSendModuleActivateToServer;

    private Dictionary<int, WeaponOwnerNode2> _playerModules = new Dictionary<int, WeaponOwnerNode2>(10);

    private Dictionary<ItemCategory, List<TeleportModuleItem>> _localModules = new Dictionary<ItemCategory, List<TeleportModuleItem>>();
    private Dictionary<ItemCategory, List<TeleportModuleItem>> _readyModules = new Dictionary<ItemCategory, List<TeleportModuleItem>>();
    private Dictionary<ItemCategory, float> _moduleCooldown = new Dictionary<ItemCategory, float>(3);
    private Dictionary<ItemCategory, float> _manaCost = new Dictionary<ItemCategory, float>(3);
    private Dictionary<ItemCategory, float> _actualCoolDownTimer = new Dictionary<ItemCategory, float>(3);
    private Dictionary<ItemCategory, bool> _moduleReadyToUse = new Dictionary<ItemCategory, bool>(3);

    private IPowerBarDataComponent _powerBar;
    
    private ModuleSelectedObserver _moduleSelectedObserver;

    private NetworkMessageBuilder _messageBuilder = new NetworkMessageBuilder();
    
    private HashSet<TeleportModuleItem> _brokenModulesCollection = new HashSet<TeleportModuleItem>();

    private Dictionary<int, Dictionary<ItemCategory, List<TeleportModuleItem>>> _modulesFromOtherMachines = new Dictionary<int, Dictionary<ItemCategory, List<TeleportModuleItem>>>();

    #endregion
}
