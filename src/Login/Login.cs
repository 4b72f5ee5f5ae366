/*
 * Drives the login screen from startup to game data loading as a chain of callbacks. Awake runs
 * attribute-marked static initializers, logs device info and loads stored configuration. Start
 * restores remembered credentials and picks the Steam or username panel. The login button then
 * starts credential checks, which continue through anti-cheat readiness and validation, a build
 * check, a maintenance check, optional email capture, quality and garage requests, and finally
 * LoadingManager.LoadEssentialsAsync. Error callbacks and the Unity log hook don't open UI
 * themselves: they store text in _errorMessage, and Update turns it into a dialog on the next
 * frame. The loading screen's active state doubles as a busy flag that blocks input, the Escape
 * menu and new login attempts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Authentication;
using Fabric;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;
using Object = System.Object;
using EventManager = Fabric.EventManager;

namespace Login
{
    /// <summary>
    /// Only Panel is null-checked before use; the other scene references are dereferenced directly
    /// by the methods below.
    /// </summary>
    public class Login : MonoBehaviour
    {
        public UIInput username;
        public UIInput password;
        public UIToggle rememberMe;
        public GenericErrorDialogue errorDialog;
        public GenericLoadingScreen loadingScreen;
        public GameObject steamLogo;
        public GameObject gameAnalytics;
        public UIPanel Panel;
        public SteamLogin SteamLogin;
        public EmailCapture EmailCapture;
        public UISprite PanelDark;
        public UIButton LoginWithSteam;
        public UILabel version;

        /// <summary>
        /// True until Show removes the Steam button; guards the one-time height cut on PanelDark.
        /// </summary>
        private bool _steamLoginShowing = true;
        /// <summary>
        /// Pending error text: any non-empty value is picked up by Update, shown in a dialog and
        /// reset to empty.
        /// </summary>
        private string _errorMessage = string.Empty;
        /// <summary>
        /// Stack trace sent with the pending error to the remote log; only the log hook and
        /// OnLoginError set it.
        /// </summary>
        private string _stackTrace = string.Empty;
        /// <summary>
        /// Mirrors the toggle; HandleOnLoginSuccess reads it to decide what is written to
        /// PlayerPrefs.
        /// </summary>
        public bool RememberMe;
        /// <summary>
        /// Set from saved prefs or the input, then replaced by the server's displayName on success,
        /// which is what gets saved and passed to MachineSetup.
        /// </summary>
        private string _username;
        private string _password;
        /// <summary>
        /// Becomes true once StorageReader has loaded; before that LogLoginError skips remote
        /// logging.
        /// </summary>
        private bool _errorLogReady;
        /// <summary>
        /// Static, so shared by every Login instance; combined with CanSteamBeUsed wherever Steam
        /// login is offered.
        /// </summary>
        public static bool SteamLoginEnabled = true;
        /// <summary>
        /// Set only when game data loading starts; LogLoginError stops it so an error halts
        /// loading.
        /// </summary>
        private ITaskRoutine _loadingRoutine;
        private LoginFunnel _loginFunnel;
        private GameServiceRequestFactory2 _loginWebservicesRequestFactory;
        /// <summary>
        /// Found once in Awake and opened by Escape in Update.
        /// </summary>
        private SetupSplashScreenPauseMenu _pauseMenu;
        

        /// <summary>
        /// InitializeStaticClasses runs first and the log hook is added next, so exceptions logged
        /// by the remaining startup steps end up in _errorMessage.
        /// </summary>
        private void Awake()
        {
            InitializeStaticClasses();
            UnityLoggerCallback.AddLogger(OnGenericError);
            _loginFunnel = new LoginFunnel();
            _loginFunnel.GameStarted();

            Application.targetFrameRate = 60;
            ValidateScreenResolution();
            Utility.Console.Log("Login::Awake DateTime.Now: " + DateTime.Now);
            Utility.Console.Log("Login::Awake DateTime.UtcNow: " + DateTime.UtcNow);

            Utility.Console.Log("Login::Awake systemMemorySize: " + SystemInfo.systemMemorySize);
            Utility.Console.Log("Login::Awake processorType: " + SystemInfo.processorType);
            Utility.Console.Log("Login::Awake operatingSystem: " + SystemInfo.operatingSystem);
            Utility.Console.Log("Login::Awake unityVersion: " + Application.unityVersion);
            Utility.Console.Log("Login::Awake platform: " + Application.platform);
            Utility.Console.Log("Login::Awake shaderLOD: " + SystemInfo.graphicsShaderLevel);
            Utility.Console.Log("Login::Awake graphicsDeviceName: " + SystemInfo.graphicsDeviceName);
            Utility.Console.Log("Login::Awake graphicsDeviceType: " + SystemInfo.graphicsDeviceType);
            Utility.Console.Log("Login::Awake graphicsDeviceID: " + SystemInfo.graphicsDeviceID);

            _pauseMenu = FindObjectOfType<SetupSplashScreenPauseMenu>();

            // Shows the loading screen until config is loaded and the stored maintenance flag is
            // checked.
            LoadConfidData();

            // Resources.Load returns null when the asset is missing, which selects the fixed
            // fallback text.
            var gameVersion = Resources.Load("dbu/Information/gameversion") as TextAsset;
            if (gameVersion!=null)
            {
                version.text = "Game version: " + gameVersion.text;
                
            }
            else
            {
                version.text = "Game version: 15387";
            }
        }


        
        /// <summary>
        /// The coroutine waits for StorageReader, then calls CheckMaintenanceMode, which hides the
        /// loading screen; the optional action is attached to onComplete, so it runs only after
        /// that. Each call allocates a new task, so every login click reloads configuration.
        /// </summary>
        private void LoadConfidData(Action a = null)
        {
            ShowLoadingScreen(true);
            ChangeLoginState(StringTableBase<StringTable>.Login.Connecting);

            var taskRunner = TaskRunner.Instance.AllocateNewTask();
            var singleTask = new SingleTask(LoadConfigDataAndContinueExecution(()=> CheckMaintenanceMode()));
            if (a != null)
                singleTask.onComplete += a;

            taskRunner.Start(singleTask);
        }

        /// <summary>
        /// Reads a maintenance flag from stored config rather than asking the server. The value
        /// must be exactly "True"; in that case an error containing the maintenance code is queued,
        /// which Update treats as unrecoverable and offers only Quit.
        /// </summary>
        private void CheckMaintenanceMode()
        {    
            _loginFunnel.RequestingMaintenanceMode();
            ChangeLoginState(StringTableBase<StringTable>.Login.UpdatingServers);

            var debugInformation = string.Empty;
            // Debug settings can hold a value that suppresses the stored maintenance error.
            if (AvatarDebugSettingsSerializer.IsDebugSettingsSet())
            {
                AvatarDebugSettingsSerializer.TryLoadSetting(MaintenanceTransitionDialogue.MtDebugKeyValue, out debugInformation);
            }
            
            string statusValue;
            if (StorageReader.TryGetValue(WebServices.QuitDueToMaintenanceException.CODE_ERROR, out statusValue) && statusValue=="True" && debugInformation!=MaintenanceTransitionDialogue.MtDebugSkipMaintenanceValue)
            {
                var formattedErrorMessage = string.Format("Error Code: {0}\n{1}", WebServices.QuitDueToMaintenanceException.CODE_ERROR, 
                    StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.MaintenanceMessage));
                _errorMessage = formattedErrorMessage;
            }
            // Hides the loading screen even when an error was set; Update shows that error on the
            // next frame.
            ShowLoadingScreen(false);
        }

        
        /// <summary>
        /// Scans every type in this assembly for FlagAttribute, inherited ones included. For each
        /// marked type it looks for public static methods also carrying FlagAttribute and invokes
        /// the first one with no arguments, so that method must be parameterless. Further marked
        /// methods on the same type are not called, and the order across types follows
        /// Assembly.GetTypes, which guarantees none.
        /// </summary>
        void InitializeStaticClasses()
        {
            //Get all the initialization callbacks
            Type creationAttrType = typeof(FlagAttribute);

            Assembly assembly = typeof(Login).Assembly;
            foreach (Type type in assembly.GetTypes())
            {
                Object[] classAttributes = type.GetCustomAttributes(creationAttrType, true);

                if (classAttributes.Length > 0)
                {
                    MemberInfo[] callbackMethods = type.FindMembers(MemberTypes.Method, BindingFlags.Static | BindingFlags.Public, DelegateToSearchCriteria, creationAttrType);

                    if (callbackMethods.Length > 0)
                    {
                        (callbackMethods[0] as MethodInfo).Invoke(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// MemberFilter for FindMembers: keeps members that carry the attribute type passed as
        /// search criteria, inherited declarations included.
        /// </summary>
        static bool DelegateToSearchCriteria(MemberInfo objMemberInfo, Object objSearch)
        {
            return objMemberInfo.IsDefined((Type)objSearch, true);
        }

        /// <summary>
        /// Removes the log hook first, so logging during teardown doesn't call back into this
        /// component.
        /// </summary>
        private void OnDestroy()
        {
            UnityLoggerCallback.RemoveLogger(OnGenericError);
            ClearUpServiceLayer();
            GenericErrorCatch.Init();
        }

        private void ClearUpServiceLayer()
        {
            SingletonBase.Teardown();
            SingletonBase.Teardown();
            SingletonBase.Teardown();
            SingletonBase.Teardown();
            SingletonBase.Teardown();
        }

        /// <summary>
        /// Log hook: only exceptions and asserts become pending errors; warnings, plain errors and
        /// logs are ignored. A later exception overwrites one that hasn't been shown yet.
        /// </summary>
        private void OnGenericError(string message, string stackTrace, LogType type, Thread thread)
        {
            if (type == LogType.Exception || type == LogType.Assert)
            {
                _errorMessage = message;
                _stackTrace = stackTrace;
            }
        }
        
        /// <summary>
        /// Clears the inputs, then fills them from PlayerPrefs, where a missing string key yields
        /// an empty string and a missing RememberMe reads as 0 (off).
        /// </summary>
        private void Start()
        {
            SteamAvailable(SteamSessionHub.GetSteamRetrieval().CanSteamBeUsed() && SteamLoginEnabled);
            username.value = string.Empty;
            password.value = string.Empty;
            _username = StringUtil.Decrypt(PlayerPrefs.GetString("username"));
            _password = StringUtil.Decrypt(PlayerPrefs.GetString("password"));
            RememberMe = PlayerPrefs.GetInt("RememberMe") == 1;

            username.isSelected = true;
            username.value = _username;
            password.value = _password;
            rememberMe.value = RememberMe;
            // Created here and used by every later service request in the chain, all of which
            // follow a login click.
            _loginWebservicesRequestFactory = new GameServiceRequestFactory2();
        }

        /// <summary>
        /// The logo follows Steam availability alone, but the Steam panel is shown only when Steam
        /// is usable, no username key exists and RememberMe is off. For example, with Steam usable
        /// and a saved username, value becomes false, so the username panel is shown and the Steam
        /// panel is hidden. HandleOnLoginSuccess keeps the username key even when RememberMe is
        /// off, so after one remembered login this stays on the username panel.
        /// </summary>
        private void SteamAvailable(bool value)
        {
            steamLogo.SetActive(value);
            value &= PlayerPrefs.HasKey("username") == false;
            value &= PlayerPrefs.GetInt("RememberMe", 0) == 0;
            Show(!value);
            SteamLogin.Show(value);
        }

        /// <summary>
        /// Keeps the current size only if it exactly matches a supported resolution and is at least
        /// 800 wide; otherwise it switches to 1024x768 windowed. For example, 640x480 fails the
        /// width test even when listed.
        /// </summary>
        private static void ValidateScreenResolution()
        {
            var res = Screen.resolutions;
            var bFound = false;
            for (var i = 0; i < res.Length; i++)
            {
                var resolution = res[i];
                if (Screen.width == resolution.width && Screen.height == resolution.height && Screen.width >= 800)
                {
                    bFound = true;
                    break;
                }
            }

            if (!bFound)
            {
                Screen.SetResolution(1024, 768, false);
            }
        }

        /// <summary>
        /// UI submit callback; UIInput.current is the input that fired it.
        /// </summary>
        public void OnSubmitPassword()
        {
            SubmitPassword(UIInput.current.value);
        }

        private void SubmitPassword(string newPassword)
        {
            _password = newPassword;
        }

        public void OnSubmitUsername()
        {
            SubmitUsername(UIInput.current.value);
        }

        /// <summary>
        /// Ignored while the loading screen is up, so edits made during a login attempt don't
        /// change the username in use; SubmitPassword has no such guard.
        /// </summary>
        private void SubmitUsername(string newUsername)
        {
            if (loadingScreen.gameObject.activeInHierarchy)
                return;

            _username = newUsername;
        }

        public void OnValueChangeRememberMe()
        {
            RememberMe = rememberMe.value;
        }

        public void OnClickRegisterButton()
        {
            Application.OpenURL(StringUtil.GetRegistrationURL());
        }

        /// <summary>
        /// Ignored while loading or while an error dialog is open. It logs out any previous user,
        /// reloads config and the stored maintenance flag, and only then validates the fields and
        /// authenticates.
        /// </summary>
        public void OnClickLoginButton()
        {
            Utility.Console.Log(StringTableBase<StringTable>.Login.LoginClick);
            
            if (loadingScreen.gameObject.activeInHierarchy)
            {
                return;
            }

            if (errorDialog.isOpen)
            {
                return;
            }
            User.Logout();
            LoadConfidData(()=>
            {
                if (UsernamePreAuthentication())
                {
                    PreAuthentication(LoginWithUsername);
                }
            });
        }

        /// <summary>
        /// Records the funnel step, shows the loading screen and runs the given login action
        /// synchronously; a null action throws.
        /// </summary>
        public void PreAuthentication(Action a)
        {
            _loginFunnel.LoginButtonClicked();
            ShowLoadingScreen(true);
            Utility.Console.Log("Login::OnClickLoginButton Attempting Login");
            a.Invoke();
        }

        /// <summary>
        /// This active state is also the busy flag checked by SubmitUsername, OnClickLoginButton
        /// and Update.
        /// </summary>
        public void ShowLoadingScreen(bool value)
        {
            loadingScreen.gameObject.SetActive(value);
        }

        /// <summary>
        /// Toggles the username panel. When Steam is disabled or unusable, the Steam button is
        /// removed and the dark backing is shortened by 36. _steamLoginShowing makes this happen
        /// once, so three calls still shrink it by 36 in total, not 108.
        /// </summary>
        public void Show(bool value)
        {
            if (Panel != null)
            {
                Panel.enabled = value;
                Panel.gameObject.SetActive(value);
                if (!SteamLoginEnabled || !SteamSessionHub.GetSteamRetrieval().CanSteamBeUsed())
                {
                    if (_steamLoginShowing)
                    {
                        PanelDark.GetComponent<UISprite>().height -= 36;
                        LoginWithSteam.enabled = false;
                        LoginWithSteam.gameObject.SetActive(false);
                        _steamLoginShowing = false;
                    }
                }
            }
        }

        public void OnSwapToSteamLoginClicked()
        {
            Show(false);
            SteamLogin.Show(true);
        }

        public void OnClickRecoverPassword()
        {
            Application.OpenURL(StringUtil.GetForgottenPasswordURL());
        }

        public void OnLoginSuccess(Dictionary<string, Object> data)
        {
            HandleOnLoginSuccess(data, false);
        }

        /// <summary>
        /// The Steam flag only changes how the password is stored in HandleOnLoginSuccess.
        /// </summary>
        public void OnSteamLoginSuccess(Dictionary<string, Object> data)
        {
            HandleOnLoginSuccess(data, true);
        }

        /// <summary>
        /// A missing key throws KeyNotFoundException and a missing or non-bool isTL fails the cast,
        /// while the as-casts yield null on wrong types. User is initialized before prefs are saved
        /// and before anti-cheat is awaited.
        /// </summary>
        private void HandleOnLoginSuccess(Dictionary<string, Object> data, bool steamLogin)
        {
            _username = data["displayName"] as string;
            var email = data["email"] as string;
            var isTL = (bool)data["isTL"];
            var privileges = data["privileges"] as List<Object>;
            var token = data["token"] as string;
            User.Initialize(_username, token, email, isTL,privileges);
            ChangeLoginState(StringTableBase<StringTable>.Login.LoginAccepted);
            ShowLoadingScreen(true);
            _loginFunnel.LoginSucceeded();

            // With RememberMe, the encrypted display name is stored; a Steam login drops any saved
            // password, while a plain login stores it encrypted. Without RememberMe, only the flag
            // and the password are cleared, and the username key stays.
            if (RememberMe)
            {
                var username = StringUtil.Encrypt(_username);

                PlayerPrefs.SetInt("RememberMe", 1);
                PlayerPrefs.SetString("username", username);
                if (steamLogin)
                {
                    PlayerPrefs.DeleteKey("password");
                }
                else
                {
                    var password = StringUtil.Encrypt(_password);
                    PlayerPrefs.SetString("password", password);
                }
            }
            else
            {
                PlayerPrefs.SetInt("RememberMe", 0);
                PlayerPrefs.DeleteKey("password");
            }
            

            Utility.Console.Log("Login::HandleonLoginSuccess Login Succeeded for user: " + _username);
            ChangeLoginState(StringTableBase<StringTable>.Login.Downloading);
            // Continues to OnEACConnected once anti-cheat is ready; on failure it hides loading
            // and queues an error with a fixed prefix.
            EasyAntiCheatClient.WaitForReady(() =>
                {
                    _loginFunnel.EACConnected();
                    OnEACConnected();
                },
                (err) =>
                {
                    ShowLoadingScreen(false);
                    string errr_msg = "frontend2_-8172000525873177700 \n" + err;
                    _errorMessage = errr_msg;
                });
        }

        /// <summary>
        /// Error callback for authentication and Steam linking: plays the menu-closed sound and
        /// queues the exception's message and trace for Update.
        /// </summary>
        public void OnLoginError(Exception error)
        {
            EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuClosed));
            _errorMessage = error.Message;
            _stackTrace = error.StackTrace;
        }


        /// <summary>
        /// Yields until StorageReader finishes; its callback sets _errorLogReady so remote logging
        /// can start, and then the action runs inside the same task.
        /// </summary>
        IEnumerator LoadConfigDataAndContinueExecution(Action a)
        {
            yield return StorageReader.LoadAndWaitForCompletion(() => _errorLogReady = true);
            a();
        }

        /// <summary>
        /// The argument is a string table key, resolved here to localized text.
        /// </summary>
        private void ChangeLoginState(string newState)
        {
            loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(newState);
        }

        /// <summary>
        /// Reads the input fields directly and checks the username first, so with both fields empty
        /// only the username error is shown. Only when both are filled are they copied into
        /// _username and _password, which LoginWithUsername sends.
        /// </summary>
        private bool UsernamePreAuthentication()
        {
            if (username.value == string.Empty)
            {
                _errorMessage = StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.Login.UsernameCannotBeEmpty);
                return false;
            }

            if (password.value == string.Empty)
            {
                _errorMessage = StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.Login.PasswordCannotBeEmpty);
                return false;
            }

            SubmitUsername(username.value);
            SubmitPassword(password.value);

            return true;
        }

        /// <summary>
        /// When Steam is usable and enabled, a successful authentication is first linked to the
        /// Steam account, and OnLoginSuccess runs only after linking succeeds; a link failure goes
        /// to OnLoginError.
        /// </summary>
        private void LoginWithUsername()
        {
            ChangeLoginState(StringTableBase<StringTable>.Login.CheckingCredentials);
            ShowLoadingScreen(true);

            RoboAuthService.Authenticate(_username, _password, 
                authData => 
                {
                    if (SteamSessionHub.GetSteamRetrieval().CanSteamBeUsed() && SteamLoginEnabled)
                    {
                        SteamLogin.LinkWithSteam(_username, _password, () => OnLoginSuccess(authData), OnLoginError);
                    }
                    else
                    {
                        OnLoginSuccess(authData);
                    }                                        
                },
                OnLoginError);
        }

        /// <summary>
        /// Sends the anti-cheat client's user token bytes for server validation; server errors are
        /// queued through OnServiceError.
        /// </summary>
        private void OnEACConnected()
        {
            ChangeLoginState(StringTableBase<StringTable>.Login.ValidatingUserInfo);
            byte[] encryptedUserToken = EasyAntiCheatClient.GetUserToken();
            CheckEACValidationRequest validationRequest = _loginWebservicesRequestFactory.Create<CheckEACValidationRequest, byte[]>(encryptedUserToken);
            validationRequest.SetAnswer(new ServiceAnswer(OnEACValidationRequestSuccessful, OnServiceError));
            validationRequest.Execute();
        }

        private void OnEACValidationRequestSuccessful()
        {
            _loginFunnel.EACValidated();

            Utility.Console.Log("Login::OnEACValidationRequestSuccessful");
            OnEACValidated();
        }

        /// <summary>
        /// The build check's callback supplies the build number and A/B test info, which is stored
        /// before moving on.
        /// </summary>
        private void OnEACValidated()
        {
            ChangeLoginState(StringTableBase<StringTable>.Login.ValidatingClientVersion);
            CheckGameVersion.instance.CheckLatestBuild(_loginWebservicesRequestFactory, (int buildNumber, ABTesting.TestInfo testInfo) =>
            {
                _loginFunnel.LastBuildChecked();
                Utility.Console.Log("Login::OnClientVersionSuccessful");
                ABTestingHelper.SetTestInfo(testInfo);
                OnClientVersionVerified(buildNumber);
            });
        }

        /// <summary>
        /// Records the build number and user for MachineSetup, enables the analytics object and
        /// plays the menu-open sound, then asks the server for maintenance status.
        /// </summary>
        private void OnClientVersionVerified(int buildNumber)
        {
            MachineSetup.SetLoginSucceededParameters(buildNumber.ToString(), _username);            

            gameAnalytics.SetActive(true);

            EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuOpen));

            ChangeLoginState(StringTableBase<StringTable>.Login.CheckingMaintenanceMode);
            _loginFunnel.RequestingMaintenanceMode();
            MaintenanceModeCheckRequest request = _loginWebservicesRequestFactory.Create<MaintenanceModeCheckRequest>();
            request.SetAnswer(new ServiceAnswer<StatusInfo>(HandleMaintenanceModeRequestComplete, OnServiceError));
            request.Execute();
        }

        private void HandleMaintenanceModeRequestComplete(StatusInfo response)
        {
            // A set flag means maintenance, and the server's label becomes the pending error.
            // Otherwise loading is hidden so the email capture prompt is visible, and work resumes
            // in its callback.
            if (response.GetFlag())
            {
                _errorMessage = response.GetLabel();
            }
            else
            {
                ShowLoadingScreen(false);
                EmailCapture.PromptForEmailCaptureIfRequired(User.Instance(), ()=>
                {
                    ShowLoadingScreen(true);
                    ChangeLoginState(StringTableBase<StringTable>.Login.ValidatingUserInfo);
                    _loginFunnel.RequestingUserValidation();
                    // The quality request has no error handler, and ValidateGarages starts right
                    // away without waiting for it; only the garage path continues the chain.
                    QualityLevelDataRequest request = _loginWebservicesRequestFactory.Create<QualityLevelDataRequest>();
                    request.SetAnswer(new ServiceAnswer<QualityLevelDataResponse>(OnLoadQualityLevelDataComplete));
                    request.Execute();

	                ValidateGarages();
                });
            }            
        }

        /// <summary>
        /// Called from Update for each shown error and for failures while showing one.
        /// </summary>
        private void LogLoginError(string tag, string message, string stackTrace = null)
        {
            // Don't try to log errors to the server if we haven't loaded the game configuration yet
            if (_errorLogReady)
                RemoteLogger.LogErrorCached(tag, message, stackTrace, null);
            // Stops game data loading if it has already started.
            if (_loadingRoutine != null)
                _loadingRoutine.Stop();
        }

        private void OnServiceError(ServiceBehaviour behaviour)
        {
            // Prefers the thrown exception's message and falls back to the response's error body.
            _errorMessage = behaviour.exceptionThrown != null ? behaviour.exceptionThrown.Message : behaviour.errorBody;
        }

        private void OnLoadQualityLevelDataComplete(QualityLevelDataResponse response)
        {
            // Picks quality levels from measured download speed and ping; the chooser is discarded
            // afterwards.
            var qualityChooser = new AutoQualityChooser();
            qualityChooser.CalculateQualityLevels(response.downloadSpeedKbps, response.ping);
        }

        /// <summary>
        /// Copies the user's saved options into ScoreKeeper and MachineSetup, then sends a weapon
        /// service request through its own factory. Success continues to OnGaragesValidated, and
        /// failure queues an error tagged ValidateGarages.
        /// </summary>
        private void OnValidateUserSuccessful(SaveOptions response)
        {
            _loginFunnel.UserValidated();

            Utility.Console.Log("Login::OnValidateUserSuccessful");
            ScoreKeeper.SetPlayerId(response.playerId);
            ScoreKeeper.SetVibration(response.hasVibration);
            ScoreKeeper.SetPlayerName(response.playerName);
            ScoreKeeper.SetLanguageCode(response.languageCode);
            ScoreKeeper.SetUserId(response.userId);
            ScoreKeeper.SetFullscreen(response.isFullscreen);
            MachineSetup.SetStaticUserMetrics(response.facebookEnabled);

            IServiceRequestFactory loginServiceProxyFactory = new WeaponServiceRequestFactory();
            var request = loginServiceProxyFactory.Create<WeaponServiceRequest>();
            request.SetAnswer(new ServiceAnswer(() =>
                {
                    _loginFunnel.GaragesValidated();
                    Utility.Console.Log("Login::OnGaragesValidated");
                    OnGaragesValidated();
                },
                error =>
                {
                    _errorMessage = "Login::ValidateGarages - " + error.errorBody;
                }));
            request.Execute();
        }

        private void OnGaragesValidated()
        {
            Utility.Console.Log("Login::OnGaragesValidated");
            _loginFunnel.LoadingGameData();
            // The returned routine is kept so LogLoginError can stop it.
            _loadingRoutine = LoadingManager.LoadEssentialsAsync(false, loadingScreen);
        }

        private void ValidateGarages()
        {
            Utility.Console.Log("Login::ValidateGarages");
            loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.Login.GettingGarages);
            // The SaveOptions answer goes to OnValidateUserSuccessful.
            IRoomSettingsRequest request = _loginWebservicesRequestFactory.Create<IRoomSettingsRequest>();
            request.SetAnswer(new ServiceAnswer<SaveOptions>(OnValidateUserSuccessful, OnServiceError));
            request.Execute();
        }


        private void Update()
        {
            // Escape opens the pause menu only when no loading screen is shown.
            if (UnityEngine.Input.GetKey(KeyCode.Escape) && !loadingScreen.gameObject.activeInHierarchy)
            {
                _pauseMenu.Enable();
            }

            // Handles one pending error per frame: logs it locally and remotely, stops all Svelto
            // tasks so the login chain halts, and shows a dialog.
            if (_errorMessage != string.Empty)
            {
                try
                {
                    Utility.Console.LogError("Login::Update Catching error: " + _errorMessage);

                    LogLoginError("Login::Update", _errorMessage, _stackTrace);
                    TaskRunner.Instance.StopAllTasks();

                    // An error is unrecoverable when its text contains any of these seven codes,
                    // and then the button quits the app. For example, the maintenance message
                    // built in CheckMaintenanceMode contains its code, so it offers Quit.
                    var isUnrecoverable =   _errorMessage.Contains(EACException.CODE_ERROR) ||
                            _errorMessage.Contains(UnmanagedPhotonErrorException.CODE_ERROR) ||
                            _errorMessage.Contains(CheckGameVersionException.CODE_ERROR) ||
                            _errorMessage.Contains(ValidateEACException.CODE_ERROR) ||
                            _errorMessage.Contains(WebServices.UnrecoverableWebServicesException.CODE_ERROR) ||
                            _errorMessage.Contains(WebServices.QuitDueToMaintenanceException.CODE_ERROR) ||
                            _errorMessage.Contains(PhotonConnectionException.CODE_ERROR);

                    ShowLoadingScreen(false);
                    var title = StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.Error);
                    var errorMessage = _errorMessage == string.Empty ? StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.UnknownError) : _errorMessage;

				    var buttonLabel = isUnrecoverable
							    ? StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.QuitButton)
									    : StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.CloseButton);

                    var errorData = new GenericErrorData(title, errorMessage, buttonLabel, () =>
                    {
					    // Re-enables this component so Update runs again, then quits or closes the
					    // dialog.
					    enabled = true;
					    if (isUnrecoverable)
					    {
						    Application.Quit();
					    }
					    else
	                    {
		                    errorDialog.Close();
	                    }
                    });

                    errorDialog.Open(errorData);

                    _errorMessage = string.Empty;

                    // A disabled component gets no Update calls, so error handling and Escape
                    // pause until the dialog button is pressed.
                    enabled = false;
                }
                catch (Exception e)
                {
                    // If showing the dialog throws before the message is cleared, the message
                    // stays pending and the next frame tries again.
                    Utility.Console.LogError("Login::Update Error while showing error: " + e.Message);
                    LogLoginError("Login::Update Error while showing error: ", e.Message, e.StackTrace);
                }
            }
        }
    }
}
