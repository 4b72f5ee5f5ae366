/*
 * Drives the code-entry screen: it shows and hides the view, sends a typed code to the injected
 * request service, and covers the wait with a loading overlay. On a reply it asks the view to
 * confirm the reply's display text. Confirming parses the reply payload as JSON and hands it to
 * the session loader, which gets ShowLoadingScreen as its start callback. Show callbacks
 * registered here run every time the screen opens. The three injected service properties must be
 * set before SubmitCode or a confirmation runs.
 */
using Svelto.ES.Legacy;
using Svelto.Factories;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class EnterCodeScreenPresenter : GuiScreenBase, IComponent
{
    public EnterCodeScreen screen;

    private GameObject loadingScreen;

    /// <summary>
    /// Starts as a shared no-op delegate, so GetOpenResult can invoke it without a null check;
    /// added callbacks are combined onto it.
    /// </summary>
    private Action showCallbacks;

    private IGameObjectFactory screenFactory;

    private RequestController codeService;

    private SessionLoader dataService;

    private static Action defaultShowCallback;

    public EnterCodeScreenPresenter()
    {
        if (EnterCodeScreenPresenter.defaultShowCallback == null)
        {
            EnterCodeScreenPresenter.defaultShowCallback = new Action(EnterCodeScreenPresenter.IgnoreShow);
        }
        this.showCallbacks = EnterCodeScreenPresenter.defaultShowCallback;
    }

    /// <summary>
    /// Delegate.Combine returns a new delegate, so the instance lock keeps concurrent add and
    /// remove calls from overwriting each other's result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddShowCallback(Action a)
    {
        this.showCallbacks = (Action)Delegate.Combine(this.showCallbacks, a);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveShowCallback(Action a)
    {
        this.showCallbacks = (Action)Delegate.Remove(this.showCallbacks, a);
    }

    public GuiScreens GetScreenType()
    {
        return GuiScreens.EnterCodeScreen;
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

    public void EnableBackground(bool a)
    {
    }

    [Svelto.IoC.Inject]
    public IGameObjectFactory ScreenFactory
    {
        private get
        {
            return this.screenFactory;
        }
        set
        {
            this.screenFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public RequestController CodeService
    {
        private get
        {
            return this.codeService;
        }
        set
        {
            this.codeService = value;
        }
    }

    [Svelto.IoC.Inject]
    public SessionLoader DataService
    {
        private get
        {
            return this.dataService;
        }
        set
        {
            this.dataService = value;
        }
    }

    /// <summary>
    /// Shows the view, then runs every show callback, and reports Delayed rather than an immediate
    /// open.
    /// </summary>
    public ScreenOpenResult GetOpenResult()
    {
        this.screen.Show();
        this.showCallbacks();
        return ScreenOpenResult.Delayed;
    }

    public bool Hide()
    {
        this.screen.Hide();
        return true;
    }

    public bool IsActive()
    {
        if (this.screen == null)
        {
            return false;
        }
        else
        {
            return this.screen.IsActive();
        }
    }

    /// <summary>
    /// Sends the code with OnCodeResponse as the success handler and a handler that only removes
    /// the overlay, then shows the overlay.
    /// </summary>
    public void SubmitCode(string a)
    {
        this.CodeService.Request(a, new Action<ServiceResponse>(this.OnCodeResponse), delegate()
        {
            this.HideLoadingScreen();
            return;
        });
        this.ShowLoadingScreen();
        // If the focused NGUI object is a text input, it drops that selection and clears the
        // global selection so the field stops taking keystrokes; a focused object without UIInput
        // stays selected.
        if (UICamera.selectedObject != null)
        {
            UIInput component = UICamera.selectedObject.GetComponent<UIInput>();
            if (component != null)
            {
                component.isSelected = false;
                UICamera.selectedObject = null;
            }
        }
    }

    private void OnCodeResponse(ServiceResponse a)
    {
        // The context carries the reply and this presenter into the confirm callback, which runs
        // later when the user confirms.
        CodeSubmitContext context = new CodeSubmitContext();
        context.response = a;
        context.screen = this;
        // The overlay is removed before the confirm prompt appears.
        this.HideLoadingScreen();
        this.screen.Confirm(new Action(context.ConfirmCode), context.response.GetDisplayText());
        global::Fabric.EventManager.Instance.PostEvent(StringResolver.ResolveString(1518567541), global::Fabric.EventAction.PlaySound, null, this.screen.gameObject);
    }

    private void ShowLoadingScreen()
    {
        // Only one overlay is built at a time; once Unity has destroyed a previous one, the field
        // compares equal to null and a fresh one is built.
        if (this.loadingScreen == null)
        {
            this.loadingScreen = this.ScreenFactory.Build(StringResolver.ResolveString(1518591048));
            this.loadingScreen.name = StringResolver.ResolveString(1518591011);
            this.loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518590976));
            this.loadingScreen.SetActive(true);
        }
    }

    private void HideLoadingScreen()
    {
        // Unity's bool conversion is false for a missing or destroyed object, so calling this with
        // no overlay does nothing.
        if ((bool)this.loadingScreen)
        {
            UnityEngine.Object.Destroy(this.loadingScreen);
        }
    }

    private static void IgnoreShow()
    {
    }

    private sealed class CodeSubmitContext
    {
        internal ServiceResponse response;

        internal EnterCodeScreenPresenter screen;

        private static Action defaultCompleted;

        public CodeSubmitContext()
        {
        }

        internal void ConfirmCode()
        {
            // MiniJSON parses the payload; the 'as' cast yields null when the top-level JSON value
            // is not an object, and that null is passed to the loader.
            Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(this.response.GetPayload()) as Dictionary<string, object>;
            SessionLoader loader = this.screen.DataService;
            Dictionary<string, object> missionData = dictionary;
            // The loader calls this to bring the overlay back while the session loads; the
            // completion callback is a cached no-op.
            Action start = new Action(this.screen.ShowLoadingScreen);
            if (CodeSubmitContext.defaultCompleted == null)
            {
                CodeSubmitContext.defaultCompleted = new Action(CodeSubmitContext.IgnoreCompleted);
            }
            loader.Load(missionData, start, CodeSubmitContext.defaultCompleted);
        }

        private static void IgnoreCompleted()
        {
        }
    }
}
