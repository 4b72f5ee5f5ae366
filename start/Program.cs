using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
        {
            server.Start();
            if (!Load(args[0]))
            {
                return 1;
            }
            int frame = 0;
            while (frame < frames && !EngineLoop.QuitRequested)
            {
                EngineLoop.Frame();
                frame++;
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
        GameObject root = new GameObject(scene);
        root.SetActive(false);
        Component sceneComponent = root.AddComponent(type);
        Fill(sceneComponent, root.transform, 3);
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
            if (field.FieldType == typeof(GameObject))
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

    static string SceneOf(string name)
    {
        string scene;
        return EngineScenes.TryGetValue(name, out scene) ? scene : Scenes.ContainsKey(name) ? name : null;
    }
}
