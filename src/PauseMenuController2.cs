/*
 * Battle-mode pause screen driven by the GUI navigator. GetOpenResult lets it open only during an
 * active battle while the local player is still a live target, and then shows the widget's battle
 * menu. Hide closes the widget and notifies the closed listeners. Button clicks arrive through
 * Clicked and go to handlers that play a select sound, issue commands and then ask the navigator
 * to hide the current screen. A widget must be assigned through SetWidget or SetPauseMenuWidget
 * before the screen opens or hides.
 */
using Svelto.Command;
using Svelto.IoC;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
internal sealed class PauseMenuController2 : GuiScreenBase, IPauseMenuController, Svelto.ES.Legacy.IComponent
{
    /// <summary>
    /// Fired by the confirm path after bonuses are sent and flushed, and before the screen hides.
    /// </summary>
    private readonly TransitionDispatcher _itemConstructedDispatcher;
    private PauseMenuWidgetSimulation _pauseMenuWidget;
    /// <summary>
    /// Starts as an empty delegate so Hide can invoke it with no listeners and no null check.
    /// </summary>
    private Action _closedListeners;
    private CommandBuilder _session;
    private ITeleportCooldownController _teleportCooldown;
    private IGuiNavigator _screenNavigator;
    private ITargetRegistry _playerState;
    private PlacementRules _targetChecker;
    private BattleStatusSource _battleStatus;
    private BuildModeService _buildModeState;
    [Inject]
    public CommandBuilder Session
    {
        private get
        {
            return _session;
        }
        set
        {
            _session = value;
        }
    }
    [Inject]
    public ITeleportCooldownController TeleportCooldown
    {
        private get
        {
            return _teleportCooldown;
        }
        set
        {
            _teleportCooldown = value;
        }
    }
    [Inject]
    public IGuiNavigator ScreenNavigator
    {
        private get
        {
            return _screenNavigator;
        }
        set
        {
            _screenNavigator = value;
        }
    }
    [Inject]
    public ITargetRegistry PlayerState
    {
        private get
        {
            return _playerState;
        }
        set
        {
            _playerState = value;
        }
    }
    [Inject]
    public PlacementRules TargetChecker
    {
        private get
        {
            return _targetChecker;
        }
        set
        {
            _targetChecker = value;
        }
    }
    [Inject]
    public BattleStatusSource BattleStatus
    {
        private get
        {
            return _battleStatus;
        }
        set
        {
            _battleStatus = value;
        }
    }
    [Inject]
    public BuildModeService BuildModeState
    {
        private get
        {
            return _buildModeState;
        }
        set
        {
            _buildModeState = value;
        }
    }
    public PauseMenuController2(TransitionDispatcher itemConstructedDispatcher)
    {
        _closedListeners = delegate
        {
        };
        _itemConstructedDispatcher = itemConstructedDispatcher;
    }
    /// <summary>
    /// Synchronized locks on this instance, so concurrent adds and removes cannot lose a
    /// subscription while the delegate is recombined.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddClosedListener(Action onActivation)
    {
        _closedListeners += onActivation;
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveClosedListener(Action onActivation)
    {
        _closedListeners -= onActivation;
    }
    public void SetPauseMenuWidget(PauseMenuWidgetSimulation pauseMenuWidgetSimulation)
    {
        _pauseMenuWidget = pauseMenuWidgetSimulation;
    }
    public GuiScreens GetScreenType()
    {
        return GuiScreens.PauseMenu;
    }
    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }
    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }
    public bool RequiresCursorUnlock()
    {
        return true;
    }
    public bool HasBackground()
    {
        return false;
    }
    public void EnableBackground(bool enable)
    {
    }
    public ScreenOpenResult GetOpenResult()
    {
        // Both checks must pass: the battle is active and the local player's id is still a live
        // Player target. Otherwise the navigator gets Denied and nothing is shown.
        if (BattleStatus.IsBattleActive() && TargetChecker.IsLiveTarget(TargetType.Player, PlayerState.GetLocalTargetId()))
        {
            _pauseMenuWidget.Show(PauseMenuWidgetSimulation.MenuType.BattleMode);
            return ScreenOpenResult.Opened;
        }

        return ScreenOpenResult.Denied;
    }
    public bool Hide()
    {
        _pauseMenuWidget.Hide();
        _closedListeners();
        return true;
    }
    public bool IsActive()
    {
        // Before any widget is assigned, the screen reports inactive rather than dereferencing
        // null.
        if (_pauseMenuWidget == null)
        {
            return false;
        }

        return _pauseMenuWidget.IsActive();
    }
    public void SetWidget(IPauseMenuWidget widget)
    {
        // A widget of any other type becomes null through the as cast and is stored that way.
        SetPauseMenuWidget(widget as PauseMenuWidgetSimulation);
    }
    public void Clicked(ButtonType button)
    {
        // Button types not listed here are ignored.
        if (button == ButtonType.QuitGame)
        {
            ShowQuitConfirm();
        }
        else if (button == ButtonType.Confirm)
        {
            OnConfirmClicked();
        }
        else if (button == ButtonType.Cancel)
        {
            OnCancelClicked();
        }
        else if (button == ButtonType.Teleport)
        {
            OnTeleportClicked();
        }
        else if (button == ButtonType.Surrender)
        {
            OnSurrenderClicked();
        }
    }
    public void ShowQuitConfirm()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        // Only opens the confirmation dialog; the screen itself is not hidden here.
        _pauseMenuWidget.ShowConfirmQuitDialog(true);
    }
    private void OnCancelClicked()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        ScreenNavigator.HideCurrentScreen();
    }
    private void OnConfirmClicked()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        // The steps run in this order: the destroy bonus is sent, a flush command runs with true
        // injected, the item dispatcher fires, and only then is the screen hidden.
        BuildModeState.SendDestroyBonus();
        Session.Build<SendBonusFlushCommand>().Inject(true).Execute();
        _itemConstructedDispatcher.Dispatch();
        ScreenNavigator.HideCurrentScreen();
    }
    private void OnTeleportClicked()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        // The attempt is marked as started before asking whether teleport is allowed, and the
        // screen hides whether or not the battle command ran.
        TeleportCooldown.TeleportAttemptStarted();
        if (TeleportCooldown.TeleportIsAllowed())
        {
            var command = Session.Build<InitializeBattleCommand>();
            command.Execute();
        }
        ScreenNavigator.HideCurrentScreen();
        // The coroutine ends the attempt 2.5 seconds of scaled game time later, whatever happened
        // above.
        TaskRunner.Instance.Run(WaitForTeleportCooldown(), true);
    }
    private void OnSurrenderClicked()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        // Surrender is issued for the local player's own target id.
        Session.Build<SurrenderCommand>().Inject(PlayerState.GetLocalTargetId()).Execute();
        ScreenNavigator.HideCurrentScreen();
    }
    private IEnumerator WaitForTeleportCooldown()
    {
        yield return new WaitForSeconds(2.5f);
        TeleportCooldown.TeleportAttemptEnded();
    }
}
