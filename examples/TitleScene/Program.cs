// The start: runs the game's first scene as the engine's player would, against the server
// stand-ins on 127.0.0.1. It reads the player's commands from standard input (see ConsoleScreen),
// running frames between them; when the input ends it runs the frame count given and stops. With
// --player FILE the game server stand-in answers from that data file (e.g.
// stubs/GameServer/ReturningPlayer.json, a returning player), and the Facebook stand-in lists
// the file's friends; without it, from
// stubs/GameServer/NewAccount.json: the login is a new account's.
// With --shipped it runs as the shipped game (m_isAllAssetIncluded off): Title patches from the
// CDN stand-in (stubs/Cdn), to which the engine's WWW sends the CDN's host; the CDN stand-in's
// settings follow (--maintenance TEXT, --apk-version N, --from-market, --fail FILE, --rate
// BYTES_PER_SECOND). With --licence the first scene is the licence check (GoogleLVL) before Title.
//   dotnet run --project examples/TitleScene -- [frames] [--player FILE] [--shipped [CDN settings]] [--licence]
using System;
using System.Collections.Generic;
using CdnStandIn;
using GameServerStandIn;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        int frames = 300;
        string player = null;
        List<string> rest = new List<string>(args);
        CdnSettings cdnSettings = CdnSettings.Parse(rest);
        bool shipped = rest.Remove("--shipped");
        bool licence = rest.Remove("--licence");
        for (int i = 0; i < rest.Count; ++i)
        {
            if (rest[i] == "--player" && i + 1 < rest.Count)
                player = rest[++i];
            else
                frames = int.Parse(rest[i]);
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
            {
                EnginePlayer.Step();
                // While a server's connect is pending, the frame lasts its 1/30 s of real time, as
                // a phone's: the connect's timeout (the real-time clock, which counts frames) is real seconds.
                if (FirstScene.Servers.Exists(server => server != null && server.ConnectState == global::Network.ConnectState.TryConnect))
                    System.Threading.Thread.Sleep(1000 / 30);
            }
        };
        using (StandInServer game = new StandInServer(0, player))
        using (StandInServer chat = new StandInServer(0, player))
        {
            FB.InvitableFriends = game.Player.InvitableFriends;
            FirstScene.Load(game.Port, chat.Port, !shipped, licence ? Scenes.LicenceScene : FirstScene.Name);
            using (CdnServer cdn = shipped && !licence ? StartCdn(game.Port, chat.Port, cdnSettings) : null)
            {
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
        }
        Console.WriteLine("stopped after {0} frames{1}", Time.frameCount, EnginePlayer.QuitRequested ? " (the game quit)" : "");
        return 0;
    }

    /// <summary>
    /// The CDN stand-in, serving the paths of the game's own patch URLs (MRPatchUrl, as the Title
    /// scene's locale and version give them), with its configuration pointing at the server
    /// stand-ins; the engine's WWW sends the URLs' host to it.
    /// </summary>
    static CdnServer StartCdn(int gamePort, int chatPort, CdnSettings settings)
    {
        MRPatchUrl patchUrl = new MRPatchUrl();
        Uri localeUrl = new Uri(patchUrl.GetLocaleUrl());
        Uri baseUrl = new Uri(patchUrl.GetBaseUrl());
        CdnServer cdn = new CdnServer(FirstScene.FindResources(), localeUrl.AbsolutePath, baseUrl.AbsolutePath,
            "127.0.0.1", gamePort, "127.0.0.1", chatPort, settings);
        EnginePlayer.MapHost(localeUrl.Host, cdn.Address);
        EnginePlayer.MapHost(baseUrl.Host, cdn.Address);
        return cdn;
    }
}
