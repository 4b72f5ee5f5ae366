using System;
using System.Collections.Generic;
using System.IO;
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
            EngineLoop.SceneLoader = name => Load(SceneOf(name));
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
        new GameObject(scene).AddComponent(type);
        Console.WriteLine("scene " + scene + " started");
        return true;
    }

    static string SceneOf(string name)
    {
        return Scenes.ContainsKey(name) ? name : null;
    }
}
