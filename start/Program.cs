using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Simulation;
using Simulation.Hardware.Movement;
using Simulation.Hardware.Movement.Rotors;
using Simulation.Hardware.Movement.Thruster;
using UnityEngine;

public static class Program
{
    static readonly Dictionary<string, string> Scenes = new Dictionary<string, string>
    {
        { "login", "Login.Login" },
        { "mothership", "MainLevelContext" },
        { "teamdeathmatch", "MainSimulationTeamDeathMatchModeContext" },
        { "singleplayer", "MainSimulationSinglePlayerAIContext" }
    };

    static readonly Dictionary<string, string> EngineScenes = new Dictionary<string, string>
    {
        { "Mothership", "mothership" },
        { "SimulationMP", "teamdeathmatch" },
        { "SimulationSP", "singleplayer" }
    };

    static readonly Dictionary<string, string[][]> SceneButtons = new Dictionary<string, string[][]>
    {
        { "login", new[] { new[] { "LoginButton", "Login.LoginButton", "OnClickLoginButton" } } }
    };

    static readonly string[] PauseMenu = { "PauseMenuWidgetSimulation", "PauseMenuWidgetSimulation", "inactive", "button:QuitButton:QuitGame", "button:CancelButton:Cancel", "button:TeleportButton:Teleport", "button:confirmQuitDialog/ConfirmButton:Confirm" };

    static readonly string[] MainCamera = { "Main Camera", "UnityEngine.Camera, UnityEngine", "tag:MainCamera", "look:0,5,-10:0,0,10", "add:BattleCameraController, Assembly-CSharp", "add:CloakCameraEffect, Assembly-CSharp", "add:UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration, UnityStandardAssets.ImageEffects" };

    static readonly string[] ShopTransactionView = { "RobotShopTransactionView", "Mothership.RobotShopTransactionView", "click:fullCostDialog/ShopConfirmButton:Confirm", "click:fullCostDialog/ShopCancelButton:Cancel", "click:sunkCostDialog/ShopConfirmButton:Confirm", "click:sunkCostDialog/ShopCancelButton:Cancel", "click:notEnoughMoneyDialog/ShopPurchaseButton:Purchase", "click:notEnoughMoneyDialog/ShopCloseButton:Close", "click:tooManySlotsDialog/ShopCloseButton:Close", "click:illegalUploadDialog/ShopCloseButton:Close", "inactive:fullCostDialog:sunkCostDialog:notEnoughMoneyDialog:tooManySlotsDialog:illegalUploadDialog" };

    static readonly string[] ChatWidget = { "HUDChatWidget", "HUDChatWidget", "editText:UnityEngine.BoxCollider, UnityEngine" };

    static readonly string[][] MothershipViews = { new[] { "TopBar", "Mothership.TopBar" }, new[] { "TopBarBuildMode", "Mothership.TopBarBuildMode" }, new[] { "LevelUpMothershipWidget", "Mothership.LevelUpMothershipWidget", "add:UnityEngine.Animation, UnityEngine", "child:CubeAnimation:Mothership.LevelUpMothershipCubeAnimation" }, new[] { "HUDPlayerLevelProgress", "HUDPlayerLevelProgress" }, new[] { "HUDPlayerLevelUpdater", "HUDPlayerLevelUpdater" }, new[] { "AvatarViewLocalPlayer", "AvatarViewLocalPlayer", "button:AvatarButton:ShowAPanel" }, new[] { "AvatarSelectionView", "Mothership.AvatarSelectionView", "inactive", "button:AvatarConfirmButton:Confirm", "button:AvatarCancelButton:Cancel" }, ChatWidget, new[] { "BuyItemButton", "Mothership.BuyItemButton", "button:PurchaseCrateButton:PurchaseCrate", "button:PurchasePremiumButton:PurchasePremium" }, new[] { "PopupMessageData", "Mothership.PopupMessageData" }, new[] { "ErrorDialogue", "GenericErrorDialogue", "inactive", "click:ErrorDialogueButton:OnButtonClicked" }, new[] { "BattleButton", "UIButton, NGUI", "open:TestMode" }, new[] { "TestModeButton", "Mothership.TestModeButton" }, new[] { "BattleOnlineButton", "Mothership.BattleOnlineButton" }, new[] { "TeamDeathMatchButton", "Mothership.TeamDeathMatchButton" }, new[] { "SuddenDeathButton", "Mothership.SuddenDeathButton" }, new[] { "PitModeButton", "Mothership.PitModeButton" } };

    static readonly Dictionary<string, string[][]> SceneObjects = new Dictionary<string, string[][]>
    {
        { "mothership", new[] { new[] { "MothershipPropActivator", "Mothership.MothershipPropActivator" }, new[] { "MothershipPropActivator/garageProp/GarageView", "Mothership.GarageView", "button:/NewGarageButton:Purchase" }, new[] { "LeagueRewardBadgeUnlockScreen", "Mothership.LeagueRewardBadgeUnlockScreen" }, new[] { "OpenSalvageCrateDisplay", "OpenSalvageCrateDisplay" }, new[] { "PlatoonLayout", "PlatoonLayout" }, new[] { "LeagueScreen", "Mothership.LeagueScreen" }, new[] { "Social", "Social", "inactive" }, new[] { "SocialButton", "UIButton, NGUI", "toggle:Social" }, new[] { "Social/FriendLayout", "Mothership.FriendLayout", "_friendSearchEdit:UIEventListener", "button:InviteButton:InviteUser", "submit:_friendSearchEdit:OnInviteUserSubmitted" }, new[] { "CentreRobotButton", "Mothership.CentreRobotButton" }, new[] { "PopupMessageView", "PopupMessageView", "inactive" }, new[] { "RobotShopMainView", "RobotShopMainView", "inactive" }, new[] { "HUDCPUPowerGauge", "Mothership.GUI.HUDCPUPowerGauge" }, ShopTransactionView, new[] { "CubeSelector", "Mothership.Inventory.CubeSelector" }, new[] { "RateYourRobotPopup", "RateYourRobotPopup", "inactive" }, new[] { "GarageSlotList", "Mothership.GarageSlotListView" } }.Concat(MothershipViews).ToArray() },
        { "teamdeathmatch", new[] { new[] { "MiniMap", "Simulation.MiniMapView" }, MainCamera, PauseMenu, new[] { "DeadCubeEffectData", "DeadCubeEffectData" }, new[] { "SpawnPoint", "SpawningPoint" }, new[] { "HUDPowerBar", "Simulation.HUDPowerBar" }, ChatWidget } },
        { "singleplayer", new[] { new[] { "MiniMap", "Simulation.MiniMapView" }, MainCamera, PauseMenu, new[] { "DeadCubeEffectData", "DeadCubeEffectData" }, new[] { "SpawnPoint", "SpawningPoint" }, new[] { "HUDPowerBar", "Simulation.HUDPowerBar" }, ChatWidget } }
    };

    const int FrameMilliseconds = 16;

    public static int Main(string[] args)
    {
        if (args.Length == 0 || !Scenes.ContainsKey(args[0]))
        {
            Console.WriteLine("usage: start <login|mothership|teamdeathmatch|singleplayer> [--frames N] [--input FILE]");
            return 2;
        }
        int frames = 300;
        for (int i = 1; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--frames")
            {
                frames = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--input")
            {
                EngineLoop.LoadInput(File.ReadAllLines(args[i + 1]));
            }
        }
        using (GameServer server = new GameServer())
        using (BattleServer battleServer = new BattleServer())
        {
            server.Start();
            if (args[0] == "teamdeathmatch")
            {
                battleServer.Start();
            }
            if (!Load(args[0]))
            {
                return 1;
            }
            int frame = 0;
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (frame < frames && !EngineLoop.QuitRequested)
            {
                EngineLoop.Frame();
                frame++;
                int ahead = frame * FrameMilliseconds - (int)clock.ElapsedMilliseconds;
                if (ahead > 0)
                {
                    System.Threading.Thread.Sleep(ahead);
                }
            }
            Console.WriteLine("ran " + frame + " frames" + (EngineLoop.QuitRequested ? ", quit" : string.Empty));
        }
        return 0;
    }

    public static bool Load(string scene)
    {
        string typeName;
        if (scene == null || !Scenes.TryGetValue(scene, out typeName))
        {
            Console.WriteLine("no scene for that name");
            return false;
        }
        Type type = Type.GetType(typeName + ", Assembly-CSharp");
        if (type == null)
        {
            Console.WriteLine("scene " + scene + ": " + typeName + " is not in the build yet (pending.txt)");
            return false;
        }
        EngineLoop.SceneLoader = name => Load(SceneOf(name));
        InstallClientConfig();
        AddPlaceholderArt();
        if (scene != "login")
        {
            SignIn();
        }
        if (scene == "teamdeathmatch")
        {
            JoinLobby();
        }
        GameObject root = new GameObject(scene);
        root.SetActive(false);
        Component sceneComponent = root.AddComponent(type);
        Fill(sceneComponent, root.transform, 3);
        string[][] sceneObjects;
        if (SceneObjects.TryGetValue(scene, out sceneObjects))
        {
            foreach (string[] sceneObject in sceneObjects)
            {
                int slash = sceneObject[0].LastIndexOf('/');
                GameObject holder = new GameObject(sceneObject[0].Substring(slash + 1));
                holder.transform.SetParent(slash < 0 ? root.transform : root.transform.Find(sceneObject[0].Substring(0, slash)));
                Component view = holder.AddComponent(Type.GetType(sceneObject[1].Contains(",") ? sceneObject[1] : sceneObject[1] + ", Assembly-CSharp"));
                SetUp(view);
                Fill(view, holder.transform, 3);
                for (int i = 2; i < sceneObject.Length; i++)
                {
                    if (sceneObject[i] == "inactive")
                    {
                        holder.SetActive(false);
                        continue;
                    }
                    string[] part = sceneObject[i].Split(':');
                    if (part[0] == "inactive")
                    {
                        foreach (string child in part.Skip(1))
                        {
                            holder.transform.Find(child).gameObject.SetActive(false);
                        }
                        continue;
                    }
                    if (part[0] == "look")
                    {
                        float[] at = Array.ConvertAll((part[1] + "," + part[2]).Split(','), value => float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                        holder.transform.position = new Vector3(at[0], at[1], at[2]);
                        holder.transform.LookAt(new Vector3(at[3], at[4], at[5]));
                        continue;
                    }
                    if (part[0] == "tag")
                    {
                        holder.tag = part[1];
                        continue;
                    }
                    if (part[0] == "button")
                    {
                        ButtonType sent = (ButtonType)Enum.Parse(typeof(ButtonType), part[2]);
                        Button(part[1].StartsWith("/") ? root.transform : holder.transform, part[1].TrimStart('/'), () => new Svelto.SignalChain.SignalChain(holder.transform).Send(sent));
                        continue;
                    }
                    if (part[0] == "click" || part[0] == "submit")
                    {
                        MethodInfo handler = view.GetType().GetMethod(part[2]);
                        if (part[0] == "click")
                        {
                            Button(holder.transform, part[1], () => handler.Invoke(view, null));
                        }
                        else
                        {
                            ((UIInput)view.GetType().GetField(part[1]).GetValue(view)).onSubmit.Add(new EventDelegate(() => handler.Invoke(view, null)));
                        }
                        continue;
                    }
                    if (part[0] == "open" || part[0] == "toggle")
                    {
                        GuiScreens screen = (GuiScreens)Enum.Parse(typeof(GuiScreens), part[1]);
                        FieldInfo compositionRoot = type.BaseType.GetField("_applicationRoot", BindingFlags.NonPublic | BindingFlags.Instance);
                        bool toggles = part[0] == "toggle";
                        ((UIButton)view).onClick.Add(new EventDelegate(() =>
                        {
                            GuiInputController screens = ((MainLevel)compositionRoot.GetValue(sceneComponent)).container.Build<GuiInputController>();
                            if (toggles && screens.GetCurrentScreen() == screen)
                            {
                                screens.CloseScreen(screen);
                            }
                            else
                            {
                                screens.OpenScreen(screen);
                            }
                        }));
                        continue;
                    }
                    if (part[0] == "add")
                    {
                        Fill(holder.AddComponent(Type.GetType(part[1])), holder.transform, 1);
                        continue;
                    }
                    if (part[0] == "child")
                    {
                        GameObject child = new GameObject(part[1]);
                        child.transform.SetParent(holder.transform);
                        child.AddComponent(Type.GetType(part[2] + ", Assembly-CSharp"));
                        continue;
                    }
                    ((Component)view.GetType().GetField(part[0]).GetValue(view)).gameObject.AddComponent(Type.GetType(part[1].Contains(",") ? part[1] : part[1] + ", NGUI"));
                }
            }
        }
        if (scene == "singleplayer")
        {
            AddAiPath(root.transform);
        }
        if (scene == "singleplayer" || scene == "teamdeathmatch")
        {
            AddGround(root.transform);
        }
        string[][] buttons;
        if (SceneButtons.TryGetValue(scene, out buttons))
        {
            foreach (string[] button in buttons)
            {
                GameObject holder = new GameObject(button[0]);
                holder.transform.SetParent(root.transform);
                holder.AddComponent(Type.GetType(button[1] + ", Assembly-CSharp"));
                MethodInfo onClick = type.GetMethod(button[2]);
                holder.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => onClick.Invoke(sceneComponent, null)));
            }
        }
        root.SetActive(true);
        Console.WriteLine("scene " + scene + " started");
        return true;
    }

    public static void SignIn()
    {
        Authentication.User.Initialize("Player", Guid.NewGuid().ToString("N"), string.Empty, false, new List<object>());
    }

    // A battle is entered from the mothership, which has joined the lobby and cached the cube types (GameCache) by then.
    public static void JoinLobby()
    {
        bool cubeTypesLoaded = false;
        CubeTypesRequest cubeTypes = new CubeTypesRequest();
        cubeTypes.OnComplete(loaded => cubeTypesLoaded = loaded);
        cubeTypes.Execute();
        PhotonLobbyClient lobby = new PhotonLobbyClient();
        LobbyRoomEventHandler roomEvent = new LobbyRoomEventHandler();
        bool joined = false;
        roomEvent.OnResponse(args => joined = true);
        lobby.AddEventHandler(roomEvent);
        for (int frame = 0; frame < 600 && !(joined && cubeTypesLoaded); frame++)
        {
            EngineLoop.Frame();
            System.Threading.Thread.Sleep(FrameMilliseconds);
        }
        lobby.Disconnect();
        Console.WriteLine(joined ? "lobby joined" : "lobby not joined");
    }

    static void Button(Transform parent, string path, Action onClick)
    {
        int slash = path.LastIndexOf('/');
        GameObject button = new GameObject(path.Substring(slash + 1));
        button.transform.SetParent(slash < 0 ? parent : parent.Find(path.Substring(0, slash)));
        button.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => onClick()));
    }

    static void SetUp(Component view)
    {
        HUDChatWidget chat = view as HUDChatWidget;
        if (chat != null)
        {
            chat.toggles = new List<UIToggle>();
            foreach (string name in Enum.GetNames(typeof(HUDChatWidget.ToggleType)))
            {
                GameObject toggle = new GameObject("ChatToggle" + name);
                toggle.transform.SetParent(chat.transform);
                toggle.AddComponent<BoxCollider>();
                toggle.AddComponent<ChatFlasher>();
                UIToggle chatToggle = toggle.AddComponent<UIToggle>();
                chatToggle.group = 14;
                chatToggle.onChange.Add(new EventDelegate(chat.WidgetToggleChanged));
                chat.toggles.Add(chatToggle);
            }
        }
        Mothership.PopupMessageData popups = view as Mothership.PopupMessageData;
        if (popups != null)
        {
            Array types = Enum.GetValues(typeof(Mothership.InvalidPlacementType));
            popups.data = new Mothership.PopupMessageInfo[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                popups.data[i] = new Mothership.PopupMessageInfo { type = (Mothership.InvalidPlacementType)types.GetValue(i) };
            }
        }
        Mothership.LeagueScreen league = view as Mothership.LeagueScreen;
        if (league != null)
        {
            league.stars = Children(league.transform, "Star", 3);
            league.leagues = Children(league.transform, "League", 4);
        }
        Mothership.AvatarSelectionView avatars = view as Mothership.AvatarSelectionView;
        if (avatars != null)
        {
            avatars.PresetAvatarGameObjects = new[] { AvatarSlot(avatars.transform, "AvatarPreset0"), AvatarSlot(avatars.transform, "AvatarPreset1") };
            avatars.CustomAvatarGameObjectHasUploaded = SignalButton(avatars, AvatarSlot(avatars.transform, "AvatarCustom"), ButtonType.SelectCustomAvatar);
            avatars.UploadButtonGameObject = SignalButton(avatars, new GameObject("UploadButtonGameObject"), ButtonType.Upload);
            avatars.BuyPremiumButtonGameObject = SignalButton(avatars, new GameObject("BuyPremiumButtonGameObject"), ButtonType.PurchasePremium);
            avatars.CustomAvatarGameObjectNotUploadedHasPremium = SignalButton(avatars, new GameObject("CustomAvatarGameObjectNotUploadedHasPremium"), ButtonType.Upload);
            avatars.gameObject.AddComponent<FileBrowser>();
        }
    }

    static GameObject SignalButton(Component listener, GameObject button, ButtonType sent)
    {
        button.transform.SetParent(listener.transform);
        button.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => new Svelto.SignalChain.SignalChain(listener.transform).Send(sent)));
        return button;
    }

    static GameObject[] Children(Transform parent, string name, int count)
    {
        GameObject[] children = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            children[i] = new GameObject(name + i);
            children[i].transform.SetParent(parent);
        }
        return children;
    }

    static GameObject AvatarSlot(Transform parent, string name)
    {
        GameObject slot = new GameObject(name);
        slot.transform.SetParent(parent);
        new GameObject(StringResolver.ResolveString(1518538739)).AddComponent<UITexture>().transform.SetParent(slot.transform);
        new GameObject(StringResolver.ResolveString(1518538735)).transform.SetParent(slot.transform);
        return slot;
    }

    static void Fill(Component component, Transform parent, int depth)
    {
        if (depth == 0)
        {
            return;
        }
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(component) != null)
            {
                continue;
            }
            if (field.FieldType.IsArray && (field.FieldType.GetElementType() == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType.GetElementType())))
            {
                field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
            }
            else if (field.FieldType == typeof(GameObject))
            {
                GameObject holder = new GameObject(field.Name);
                holder.transform.SetParent(parent);
                field.SetValue(component, holder);
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.FieldType != typeof(Transform))
            {
                GameObject holder = new GameObject(field.Name);
                holder.transform.SetParent(parent);
                Component part = holder.AddComponent(field.FieldType);
                field.SetValue(component, part);
                Fill(part, holder.transform, depth - 1);
            }
        }
    }

    static void AddAiPath(Transform parent)
    {
        GameObject path = new GameObject("AiPath");
        path.transform.SetParent(parent);
        List<Simulation.SinglePlayer.PathNode> nodes = new List<Simulation.SinglePlayer.PathNode>();
        foreach (Vector3 position in new[] { new Vector3(0f, 0f, 100f), new Vector3(100f, 0f, 100f) })
        {
            Simulation.SinglePlayer.PathNode node = new GameObject("PathNode").AddComponent<Simulation.SinglePlayer.PathNode>();
            node.transform.SetParent(path.transform);
            node.transform.position = position;
            nodes.Add(node);
        }
        path.AddComponent<Simulation.SinglePlayer.PathController>().nodes = nodes.ToArray();
    }

    public static void AddPlaceholderArt()
    {
        PresetAvatarMap avatars = new PresetAvatarMap();
        avatars.Avatars = new[] { new PresetAvatarMap.PresetAvatar { Texture = new Texture2D(64, 64, TextureFormat.ARGB32, false) }, new PresetAvatarMap.PresetAvatar { Texture = new Texture2D(64, 64, TextureFormat.ARGB32, false) } };
        EngineLoop.AddResource("1518580663", avatars);
        GameObject loadingScreen = new GameObject("1518591048");
        loadingScreen.SetActive(false);
        loadingScreen.AddComponent<GenericLoadingScreen>();
        EngineLoop.AddResource("1518591048", loadingScreen);
        foreach (string cube in new[] { "7", "8", "9" })
        {
            PlaceholderCube(cube);
        }
        foreach (string module in new[] { "27", "28", "30" })
        {
            GameObject cube = PlaceholderCube(module).GetComponent<CubeInstance>().editorCube;
            cube.AddComponent<Simulation.ModuleMonoBehaviour>();
            cube.AddComponent<Simulation.ModuleEntityDescriptorHolder>();
        }
        TeleportEffect(((GameObject)Resources.Load("30")).GetComponent<CubeInstance>().editorCube);
        GameObject booster = PlaceholderCube("31").GetComponent<CubeInstance>().editorCube;
        booster.AddComponent<Simulation.PowerModuleEntity>();
        booster.AddComponent<Simulation.PowerModuleEntityDescriptorHolder>();
        WeaponCube("29", typeof(Simulation.Hardware.Weapons.RocketLauncher.RocketLauncherEntityDescriptorHolder), LaserProjectile("29"));
        GameObject rocketLauncher = ((GameObject)Resources.Load("29")).GetComponent<CubeInstance>().editorCube;
        rocketLauncher.AddComponent<Simulation.Hardware.Weapons.RocketLauncher.RocketLauncherProjectileStatsMonoBehaviour>();
        rocketLauncher.AddComponent<Simulation.Hardware.Weapons.RocketLauncher.LockOnTargetingParametersImplementor>();
        foreach (string shield in new[] { "1518559304", "1518560417" })
        {
            GameObject prefab = new GameObject(shield);
            prefab.SetActive(false);
            prefab.AddComponent<Simulation.ShieldEntity>();
            EngineLoop.AddResource(shield, prefab);
        }
        GameObject defeatScreen = new GameObject("1518504835");
        defeatScreen.AddComponent<VictoryLabelSetter>().label = defeatScreen.AddComponent<UILabel>();
        defeatScreen.AddComponent<Animation>();
        EngineLoop.AddResource("1518504835", defeatScreen);
        AddMovementCubes();
        WeaponCube("10", typeof(Simulation.LaserWeaponEntityDescriptorHolder), LaserProjectile("10"));
        WeaponCube("11", typeof(Simulation.LaserWeaponEntityDescriptorHolder), LaserProjectile("11"));
        WeaponCube("12", typeof(Simulation.RailWeaponEntityDescriptorHolder), RailProjectile("12"));
    }

    static void TeleportEffect(GameObject cube)
    {
        GameObject effect = new GameObject("teleport effect");
        effect.transform.SetParent(cube.transform);
        TeleportEffect parts = effect.AddComponent<TeleportEffect>();
        Fill(parts, effect.transform, 2);
        parts.startEffect.AddComponent<ParticleSystem>();
        parts.endEffect.AddComponent<ParticleSystem>();
        foreach (string field in new[] { "particleShotEffect", "particleShotEffectEnemy" })
        {
            typeof(Simulation.ModuleMonoBehaviour).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cube.GetComponent<Simulation.ModuleMonoBehaviour>(), effect);
        }
    }

    static GameObject LaserProjectile(string cube)
    {
        GameObject projectile = new GameObject(cube + " projectile");
        projectile.AddComponent<Simulation.LaserProjectileMonoBehaviour>();
        GameObject trail = new GameObject("trail");
        trail.AddComponent<TrailRenderer>();
        trail.transform.SetParent(projectile.transform);
        projectile.AddComponent<LaserProjectileTrailMonoBehaviour>().trailRendererObject = trail;
        projectile.AddComponent<Simulation.LaserProjectileEntityDescriptorHolder>();
        return projectile;
    }

    static GameObject RailProjectile(string cube)
    {
        GameObject projectile = new GameObject(cube + " projectile");
        projectile.AddComponent<Simulation.RailProjectileMonoBehaviour>();
        Simulation.RailProjectileTrailMonoBehaviour trail = projectile.AddComponent<Simulation.RailProjectileTrailMonoBehaviour>();
        Fill(trail, projectile.transform, 1);
        trail.trail.AddComponent<TrailRenderer>();
        trail.smokeObject.AddComponent<MeshRenderer>();
        projectile.AddComponent<Simulation.RailProjectileEntityDescriptorHolder>();
        return projectile;
    }

    static readonly Type[] WeaponParts = { typeof(Simulation.BaseWeaponMonoBehaviour), typeof(Simulation.WeaponProjectileMonoBehaviour), typeof(Simulation.WeaponFireTimingMonoBehaviour), typeof(Simulation.WeaponHealthStatusMonoBehaviour), typeof(Simulation.WeaponShootingMonoBehaviour), typeof(Simulation.WeaponAimMonoBehaviour), typeof(Simulation.WeaponAccuracyMonoBehaviour), typeof(Simulation.WeaponDamageStatsMonoBehaviour), typeof(Simulation.WeaponAfterEffectsMonoBehaviour), typeof(Simulation.WeaponImpactEffectsMonoBehaviour) };

    static void WeaponCube(string cube, Type descriptorHolder, GameObject projectile)
    {
        GameObject editorCube = PlaceholderCube(cube).GetComponent<CubeInstance>().editorCube;
        editorCube.AddComponent(descriptorHolder);
        foreach (Type part in WeaponParts)
        {
            Component added = editorCube.AddComponent(part);
            if (added is Simulation.WeaponProjectileMonoBehaviour)
            {
                ((Simulation.WeaponProjectileMonoBehaviour)added).projectilePrefab = projectile;
                ((Simulation.WeaponProjectileMonoBehaviour)added).projectilePrefabEnemy = projectile;
            }
            if (added is Simulation.WeaponShootingMonoBehaviour)
            {
                GameObject muzzle = new GameObject("muzzle");
                muzzle.transform.SetParent(editorCube.transform);
                muzzle.transform.localPosition = Vector3.forward * 0.6f;
                ((Simulation.WeaponShootingMonoBehaviour)added).muzzles.Add(muzzle.transform);
            }
            Fill(added, editorCube.transform, 1);
        }
    }

    public static GameObject PlaceholderCube(string cube)
    {
        GameObject prefab = new GameObject(cube);
        GameObject editorCube = new GameObject("cube");
        editorCube.AddComponent<BoxCollider>();
        prefab.AddComponent<CubeInstance>().editorCube = editorCube;
        Material paint = editorCube.AddComponent<MeshRenderer>().material;
        paint.SetColor("_DiffColor", Color.white);
        paint.SetColor("_SpecColor", Color.white);
        foreach (Vector3 face in new[] { Vector3.up, Vector3.down, Vector3.forward, Vector3.back, Vector3.right, Vector3.left })
        {
            prefab.AddComponent<CubeConnectionPoint>().direction = face;
        }
        EngineLoop.AddResource(cube, prefab);
        return prefab;
    }

    static void AddGround(Transform parent)
    {
        GameObject ground = new GameObject("Ground");
        ground.transform.SetParent(parent);
        ground.layer = LayerMasks.LayerIndex12;
        ground.AddComponent<BoxCollider>().size = new Vector3(1000f, 1f, 1000f);
        ground.transform.position = Vector3.down * 0.5f;
    }

    static void AddMovementCubes()
    {
        GameObject rotor = MovementCube("80", typeof(MovementPartOwnerComponentImplementor), typeof(RotorBladeEntityDescriptorHolder), typeof(MovementPartComponentImplementor), typeof(MovementDiminishingReturnsComponentImplementor), typeof(RotorBladeComponentImplementor));
        rotor.GetComponent<MovementDiminishingReturnsComponentImplementor>().diminishingReturns = new[] { new SerializableDiminishingReturnsParams(), new SerializableDiminishingReturnsParams(), new SerializableDiminishingReturnsParams() };
        GameObject thruster = MovementCube("81", typeof(MovementPartOwnerComponentImplementor), typeof(ThrusterEntityDescriptorHolder), typeof(MovementPartComponentImplementor), typeof(MovementDiminishingReturnsComponentImplementor), typeof(ThrusterComponentImplementor), typeof(CubeInput));
        thruster.GetComponent<MovementDiminishingReturnsComponentImplementor>().diminishingReturns = new[] { new SerializableDiminishingReturnsParams() };
        CubeHoverBlade hoverBlade = MovementCube("82", typeof(CubeHoverBlade)).GetComponent<CubeHoverBlade>();
        hoverBlade.thrustTransform = hoverBlade.transform;
        hoverBlade.diminishingReturns = new DiminishingReturnsScalar();
        MovementCube("83", typeof(CubeLeg)).GetComponent<CubeLeg>().movement = LegMovement();
        MovementCube("84", typeof(CubeMechLeg)).GetComponent<CubeMechLeg>().movement = LegMovement();
        GameObject wheelCube = MovementCube("85", typeof(WheelColliderCreator), typeof(CubeWheel));
        GameObject wheel = new GameObject("wheel");
        wheel.transform.SetParent(wheelCube.transform);
        wheelCube.GetComponent<WheelColliderCreator>().wheels = new[] { wheel.transform };
        wheelCube.GetComponent<CubeWheel>().maxRPM = 60f;
    }

    static GameObject MovementCube(string cube, params Type[] parts)
    {
        GameObject editorCube = PlaceholderCube(cube).GetComponent<CubeInstance>().editorCube;
        editorCube.SetActive(false);
        foreach (Type part in parts)
        {
            editorCube.AddComponent(part);
        }
        return editorCube;
    }

    static LegMovementSettings LegMovement()
    {
        return new LegMovementSettings { moveForce = 40f, lateralForce = 20f, longitudinalForce = 20f, haltingForce = 10f, brakingForce = 10f,
            gain = 20f, gearbox = 1f, grindStrength = 1f, maxSpeed = 10f, maxStutter = 1f, maxStutterSpeed = 5f, maxJumpDistance = 1f,
            jumpHeight = 2f, groundingHeight = 1f, flyingHeight = 3f };
    }

    static void InstallClientConfig()
    {
        string path = Path.Combine(Application.dataPath, "clientconfig.json");
        if (!File.Exists(path))
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "clientconfig.json"), path);
        }
    }

    static string SceneOf(string name)
    {
        string scene;
        return EngineScenes.TryGetValue(name, out scene) ? scene : Scenes.ContainsKey(name) ? name : null;
    }
}
