// The start: runs the game's first scene as the engine's player would, against the server
// stand-ins on 127.0.0.1. It reads the player's commands from standard input (see ConsoleScreen),
// running frames between them; when the input ends it runs the frame count given and stops. With
// --player FILE the game server stand-in answers from that data file (e.g.
// stubs/GameServer/ReturningPlayer.json, a returning player); without it, from
// stubs/GameServer/NewAccount.json: the login is a new account's.
//   dotnet run --project examples/TitleScene -- [frames] [--player FILE]
using System;
using GameServerStandIn;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        int frames = 300;
        string player = null;
        for (int i = 0; i < args.Length; ++i)
        {
            if (args[i] == "--player" && i + 1 < args.Length)
                player = args[++i];
            else
                frames = int.Parse(args[i]);
        }
        if (player == null)
        {
            for (System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(AppContext.BaseDirectory); dir != null && player == null; dir = dir.Parent)
            {
                string path = System.IO.Path.Combine(dir.FullName, "stubs", "GameServer", "NewAccount.json");
                if (System.IO.File.Exists(path))
                    player = path;
            }
        }
        Action<int> step = count =>
        {
            for (int frame = 0; frame < count && !EnginePlayer.QuitRequested; ++frame)
                EnginePlayer.Step();
        };
        using (StandInServer game = new StandInServer(0, player))
        using (StandInServer chat = new StandInServer(0, player))
        {
            FirstScene.Load(game.Port, chat.Port);
            step(ConsoleScreen.FramesPerCommand * 3);
            string line = null;
            while (!EnginePlayer.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!ConsoleScreen.Run(line, step))
                    break;
            }
            if (line == null)
                step(frames);
        }
        Console.WriteLine("stopped after {0} frames{1}", Time.frameCount, EnginePlayer.QuitRequested ? " (the game quit)" : "");
        return 0;
    }
}
