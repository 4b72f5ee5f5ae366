/*
 * Drives the avatar selection screen by filling an AvatarSelectionView from a preset map and
 * service answers, then sending the player's choice back. Initialize must run after injection,
 * because it reads the preset map loaded in OnDependenciesInjected. LoadAvatarState requests the
 * saved selection, then the premium TimeSpan, and only that second answer activates the view.
 * While the view is active, every timer tick calls LoadAvatarState again. Clicks arrive in
 * OnButtonClicked. An uploaded image is downscaled, JPEG-encoded and held in _avatarData until
 * Confirm, which uploads it before the selection request and then runs ApplyAvatarCommand.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Mothership;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;
using Object = UnityEngine.Object;

internal sealed class AvatarSelectionPresenter2 : IDependencyInjectable, IWaitForFrameworkDestruction
{
    private AvatarSelectionView _view;

    private PresetAvatarMap _presetAvatarMap;

    /// <summary>
    /// Holds the custom image: loaded from the service answer, or replaced by a local upload that
    /// has not been sent yet.
    /// </summary>
    private SyncRequestData _avatarData;

    /// <summary>
    /// Set after a local file is accepted, so that SaveAvatar uploads _avatarData before saving the
    /// selection.
    /// </summary>
    private bool _hasNewUpload;

    private bool _hasPremium;

    private FileBrowser _fileBrowser;

    private int _selectedPresetIndex;

    private bool _useCustomAvatar;

    private UITexture _customAvatarTexture;

    private UnityEngine.GameObject[] _presetHighlights;

    private UnityEngine.GameObject _customHighlight;

    /// <summary>
    /// True for 0.25 s after the file browser returns; during that time OnButtonClicked drops every
    /// click.
    /// </summary>
    private bool _isInputBlocked;

    [Inject] internal IServiceRequestFactory RequestFactory { private get; set; }

    [Inject] internal GuiControllerBase ShortCutService { private get; set; }

    [Inject] internal CommandBuilder TaskBuilder { private get; set; }

    [Inject] internal TimerService TaskRunnerService { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        _presetAvatarMap = Resources.Load(StringResolver.ResolveString(1518580663)) as PresetAvatarMap;
        TaskRunnerService.Subscribe(OnTimerTick);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        TaskRunnerService.Unsubscribe(OnTimerTick);
    }

    /// <summary>
    /// The view counts a custom avatar as present when the stored data's wfd is non-null, whether
    /// it came from the service or a local upload.
    /// </summary>
    private bool HasCustomAvatar()
    {
        return _avatarData.wfd != null;
    }

    /// <summary>
    /// Leaves the view hidden; OnPremiumTrialReceived is what shows it. The same resolved child
    /// name is looked up for the custom highlight and for each preset highlight, so highlights line
    /// up by index with PresetAvatarGameObjects.
    /// </summary>
    public void Initialize(AvatarSelectionView a)
    {
        _view = a;
        _view.gameObject.SetActive(false);
        _customAvatarTexture = _view.CustomAvatarGameObjectHasUploaded.transform.Find(StringResolver.ResolveString(1518538739)).GetComponent<UITexture>();
        _customHighlight = _view.CustomAvatarGameObjectHasUploaded.transform.Find(StringResolver.ResolveString(1518538735)).gameObject;
        _presetHighlights = new UnityEngine.GameObject[_view.PresetAvatarGameObjects.Length];
        for (var i = 0; i < _view.PresetAvatarGameObjects.Length; i++)
        {
            _presetHighlights[i] = _view.PresetAvatarGameObjects[i].transform.Find(StringResolver.ResolveString(1518538735)).gameObject;
        }

        var preAvatars = _presetAvatarMap.Avatars;

        SetPresetTextures(preAvatars.Select(GetTexture).ToArray());
        _fileBrowser = a.GetComponent<FileBrowser>();
    }

    /// <summary>
    /// Accepts either a ButtonType or an int preset index, which is the value SetPresetTextures
    /// gives each preset button to send. Any other argument type, or an unhandled ButtonType,
    /// throws.
    /// </summary>
    public void OnButtonClicked(object a)
    {
        if (_isInputBlocked) return;

        if (a is ButtonType)
        {
            var button = (ButtonType)a;
            switch (button)
            {
                case ButtonType.Confirm:
                    // The view is closed at once, before the service requests answer. ApplyAvatar
                    // calls CloseView again on success.
                    SaveAvatar(new AimState(_useCustomAvatar, _selectedPresetIndex));
                    CloseView();
                    break;
                case ButtonType.Cancel:
                    CloseView();
                    break;
                case ButtonType.PurchasePremium:
                    OpenPremiumPurchase();
                    break;
                case ButtonType.Upload:
                    OpenFileBrowser();
                    break;
                case ButtonType.SelectCustomAvatar:
                    SelectCustomAvatar();
                    break;
                default:
                    throw new Exception(StringResolver.ResolveString(1518538694) + button);
            }
        }
        else if (a is int)
        {
            SelectAvatar(false, (int)a);
        }
        else
        {
            throw new Exception(StringResolver.ResolveString(1518538660) + a);
        }
    }

    /// <summary>
    /// Keyboard shortcuts stay blocked until CloseView restores AllShortCuts.
    /// </summary>
    internal void LoadAvatarState()
    {
        ShortCutService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        RequestFactory.Create<AvatarSelectionRequest>().SetAnswer(new ServiceAnswer<AvatarInfo>(OnAvatarInfoReceived, ErrorWindow.ShowServiceErrorWindow)).Execute();
    }

    internal void CloseView()
    {
        ShortCutService.SetShortCutMode(ShortCutMode.AllShortCuts);
        _view.gameObject.SetActive(false);
    }

    /// <summary>
    /// When there is a new upload, the selection is only sent from the upload's success callback. A
    /// failed upload shows the error window and never saves the selection.
    /// </summary>
    private void SaveAvatar(AimState a)
    {
        if (_hasNewUpload)
        {
            var request = RequestFactory.Create<IRequestInjectable2>();
            request.Inject(_avatarData);
            request.SetAnswer(new ServiceAnswer(() => UpdateAvatar(a), ErrorWindow.ShowServiceErrorWindow)).Execute();
        }
        else
        {
            UpdateAvatar(a);
        }
    }

    /// <summary>
    /// Null or empty means the browser returned no file. Even then, scrolling is re-enabled and
    /// input is briefly blocked before returning.
    /// </summary>
    private void OnFileSelected(string a)
    {
        BlockInputBriefly();
        SetScrollEnabled(true);
        if (string.IsNullOrEmpty(a)) return;

        byte[] bytes;
        try
        {
            bytes = File.ReadAllBytes(a);
        }
        catch (Exception ex)
        {
            // Read errors are rethrown wrapped, with the original as the inner exception.
            throw new Exception(StringResolver.ResolveString(1518538630), ex);
        }

        // The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded image.
        var texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        if (!texture.LoadImage(bytes)) throw new Exception(StringResolver.ResolveString(1518538593));

        // Example: a 640x480 image becomes 100x100 and is then JPEG-encoded. Results over 50000
        // bytes throw, and neither state nor preview is changed.
        TextureScale.Bilinear(texture, 100, 100);
        bytes = texture.EncodeToJPG();
        if (bytes.Length > 50000)
        {
            throw new Exception(StringResolver.ResolveString(1518538561));
        }

        // Reloading the encoded bytes makes the preview show the compressed image that will be
        // uploaded.
        texture.LoadImage(bytes);
        _avatarData = new SyncRequestData(bytes, gp.Jpg);

        SetCustomTexture(texture);

        _hasNewUpload = true;
        UpdateUploadState(_hasPremium, HasCustomAvatar());
    }

    private void BlockInputBriefly()
    {
        _isInputBlocked = true;
        TaskRunner.Instance.Run(UnblockInputAfterDelay(), true);
    }

    private IEnumerator UnblockInputAfterDelay()
    {
        yield return new WaitForSeconds(.25f);
        _isInputBlocked = false;
    }

    private void OpenPremiumPurchase()
    {
        TaskBuilder.Build<qd>().Execute();
    }

    private void OpenFileBrowser()
    {
        SetScrollEnabled(false);
        _fileBrowser.ShowBrowser(Localization.Get(StringResolver.ResolveString(1518538531)), OnFileSelected);
    }

    private void SetScrollEnabled(bool a)
    {
        TaskBuilder.Build<MouseWheelScrollToggle>().SetEnabled(a).Execute();
    }

    /// <summary>
    /// ShowAvatar runs before the premium request, so the highlights and textures are set before
    /// the view becomes visible.
    /// </summary>
    private void OnAvatarInfoReceived(AvatarInfo a)
    {
        var avatar = a.selection;
        _avatarData = a.customAvatarData;

        ShowAvatar(avatar.HasTarget, avatar.TargetId, AvatarAtlasBuilder.DecodeAvatar(_avatarData));

        RequestFactory.Create<IProgressTask>().SetAnswer(new ServiceAnswer<TimeSpan>(OnPremiumTrialReceived, ErrorWindow.ShowServiceErrorWindow)).Execute();
    }

    /// <summary>
    /// Only an exact zero span means no premium; any other value, including a negative one, sets
    /// _hasPremium.
    /// </summary>
    private void OnPremiumTrialReceived(TimeSpan trialCountdown)
    {
        _hasPremium = trialCountdown != TimeSpan.Zero;
        UpdateUploadState(_hasPremium, HasCustomAvatar());
        _view.gameObject.SetActive(true);
    }

    private void UpdateAvatar(AimState a)
    {
        var request = RequestFactory.Create<IRobotSelectionRequest>();
        request.Inject(a);
        request.SetAnswer(new ServiceAnswer(() => ApplyAvatar(a, _avatarData), ErrorWindow.ShowServiceErrorWindow)).Execute();
    }

    private void ApplyAvatar(AimState a, SyncRequestData b)
    {
        TaskBuilder.Build<ApplyAvatarCommand>().InjectAvatarSelection(a, b).Execute();
        CloseView();
    }

    /// <summary>
    /// Example: SelectAvatar(false, 2) lights only preset highlight 2 and hides the custom one.
    /// With a true flag every preset highlight goes off, whatever the index.
    /// </summary>
    private void SelectAvatar(bool a, int b)
    {
        _useCustomAvatar = a;
        _selectedPresetIndex = b;
        for (int i = 0; i < _presetHighlights.Length; i++)
        {
            _presetHighlights[i].SetActive(!a && b == i);
        }

        _customHighlight.SetActive(a);
    }

    private void SelectCustomAvatar()
    {
        // The stored preset index becomes 0 while the custom avatar is chosen.
        SelectAvatar(true, 0);
    }

    /// <summary>
    /// Showing a custom texture also selects it, so a fresh upload or a loaded custom avatar
    /// becomes the current choice.
    /// </summary>
    private void SetCustomTexture(Texture2D a)
    {
        _customAvatarTexture.mainTexture = a;
        SetPreviewTextures(a);
        SelectCustomAvatar();
    }

    private void SetPreviewTextures(Texture2D a)
    {
        for (int i = 0; i < _view.CustomAvatarPreviewTextures.Length; i++)
        {
            var texture = _view.CustomAvatarPreviewTextures[i];
            texture.mainTexture = a;
        }
    }

    private void ResetCustomTextures()
    {
        _customAvatarTexture.mainTexture = _view.CustomAvatarButtonDefaultTexture;
        SetPreviewTextures(_view.CustomAvatarPreviewDefaultTexture);
    }

    /// <summary>
    /// A null texture restores the default button and preview textures, and the selection from the
    /// service is applied after either branch.
    /// </summary>
    private void ShowAvatar(bool a, int b, Texture2D c)
    {
        if (c != null)
        {
            SetCustomTexture(c);
        }
        else
        {
            ResetCustomTextures();
        }

        SelectAvatar(a, b);
    }

    /// <summary>
    /// With a as premium and b as uploaded: premium shows Upload, otherwise Buy Premium. Exactly
    /// one of the three custom-avatar objects is active. Example: a=false, b=true shows Buy Premium
    /// with the uploaded avatar.
    /// </summary>
    private void UpdateUploadState(bool a, bool b)
    {
        _view.UploadButtonGameObject.SetActive(a);
        _view.BuyPremiumButtonGameObject.SetActive(!a);
        _view.CustomAvatarGameObjectHasUploaded.SetActive(b);
        _view.CustomAvatarGameObjectNotUploadedHasPremium.SetActive(!b && a);
        _view.CustomAvatarGameObjectNotUploadedNoPremium.SetActive(!b && !a);
    }

    /// <summary>
    /// Texture i goes to PresetAvatarGameObjects[i], so the view needs at least as many preset
    /// objects as the map has avatars. A broadcaster component is added on every call.
    /// </summary>
    private void SetPresetTextures(Texture2D[] a)
    {
        for (int i = 0; i < a.Length; i++)
        {
            var texture = a[i];
            var container =
                _view.PresetAvatarGameObjects[i].transform.Find(StringResolver.ResolveString(1518538739)).GetComponent<UITexture>();
            container.mainTexture = texture;

            // Send texture id to view
            var button = _view.PresetAvatarGameObjects[i].AddComponent<UIButtonBroadcasterInt>();
            button.listener = _view.transform;
            button.sendValue = i;
        }
    }

    /// <summary>
    /// Runs only while the view is active in the hierarchy, so a hidden view makes no requests.
    /// </summary>
    void OnTimerTick(TimeSpan a)
    {
        if (_view.gameObject.activeInHierarchy) LoadAvatarState();
    }

    private static Texture2D GetTexture(PresetAvatarMap.PresetAvatar a)
    {
        return a.Texture;
    }
}
