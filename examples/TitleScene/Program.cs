// The start: runs the game's first scene as the engine's player would, against the server
// stand-ins on 127.0.0.1, until the game quits or the frame count given runs out.
//   dotnet run --project examples/TitleScene [frames]
using System;
using GameServerStandIn;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
        using (StandInServer game = new StandInServer(0))
        using (StandInServer chat = new StandInServer(0))
        {
            FirstScene.Load(game.Port, chat.Port);
            for (int frame = 0; frame < frames && !EnginePlayer.QuitRequested; ++frame)
                EnginePlayer.Step();
        }
        Console.WriteLine("stopped after {0} frames{1}", Time.frameCount, EnginePlayer.QuitRequested ? " (the game quit)" : "");
        return 0;
    }
}
