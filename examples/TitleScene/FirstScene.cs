// The engine player's part for the start: it points the engine at the resources folder, registers every scene's builder and loads the first scene, Title, whose objects it creates with their inspector values.
using System;
using System.Collections.Generic;
using System.IO;
using SharedEngine.Game;
using SharedEngine.Network;
using SharedEngine.UI;
using UnityEngine;

public static class FirstScene
{
    public const string Name = "Title";

    // The game states the code names (SetTransition, UILoading.NextTransition) and the scene each
    // loads. UILoading.NextSceneName replaces a state's scene with a table's scene column (a stage's
    // or a world boss's for Dungeon, a colosseum's, a guild defense's). PVP is the deck battle.
    static readonly string[] States = { "Title", "LoginTitle", "Village", "Dungeon", "PVP", "Colosseum", "Raid", "GuildDefense" };
    static readonly string[] StateScenes = { "Title", "LoginTitle", "Village", "Dungeon", "DeckPvP", "Colosseum", "Raid", "GuildDefense" };

    /// <summary>Loads the first scene, with the game and chat servers at 127.0.0.1.</summary>
    public static void Load(int gamePort, int chatPort)
    {
        Load(gamePort, chatPort, true, Name);
    }

    /// <summary>
    /// Loads firstScene (Title, or Scenes.LicenceScene, the licence check before it). With
    /// isAllAssetIncluded false, as the shipped game, Title patches from the CDN, whose
    /// configuration gives the server settings: the scene's own point at no server (127.0.0.1,
    /// port 0) and the ports are not used.
    /// </summary>
    public static void Load(int gamePort, int chatPort, bool isAllAssetIncluded, string firstScene)
    {
        string resources = FindResources();
        if (resources != null)
            EnginePlayer.ResourcesPath = resources;
        Scenes.Register();
        if (!isAllAssetIncluded)
            gamePort = chatPort = 0;
        EnginePlayer.RegisterScene(Name, () => Build(gamePort, chatPort, isAllAssetIncluded));
        Application.LoadLevel(firstScene);
    }

    /// <summary>The repo's Resources, found from the program's folder upwards.</summary>
    public static string FindResources()
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string path = Path.Combine(dir.FullName, "Resources");
            if (Directory.Exists(path))
                return path;
        }
        return null;
    }

    /// <summary>
    /// The Title scene. Global (with the servers), UIManager and GameStateManager keep themselves
    /// across scenes (DontDestroyOnLoad), so they are made only when not already there.
    /// </summary>
    static void Build(int gamePort, int chatPort, bool isAllAssetIncluded)
    {
        // Before Global: GlobalInitializer.Awake sets the players' volumes.
        Scenes.AddSceneObjects(false);

        if (GameObject.Find("Global") == null)
        {
            GameObject global = new GameObject("Global");
            MRInitializer initializer = global.AddComponent<MRInitializer>();
            initializer.m_version = 1;
            initializer.m_isAllAssetIncluded = isAllAssetIncluded;
            global.AddComponent<ScriptInitialize>();
            AddServer<GameServer>(global, "GameServer", gamePort);
            AddServer<ChatServer>(global, "ChatServer", chatPort);
            MRNetwork network = global.AddComponent<MRNetwork>();
            network.m_gameServerName = "GameServer";
            network.m_chatServerName = "ChatServer";
        }

        Scenes.AddNativeBinderAndTouch();

        if (GameObject.Find("UIManager") == null)
        {
            UIManager uiManager = new GameObject("UIManager").AddComponent<UIManager>();
            uiManager.m_instanceMessageBoxName = new List<string> { "InstantMessageBox" };
            uiManager.m_activityIndicatorName = "ActivityIndicator";
            uiManager.m_loadingUIName = "LoadingFrame";
        }

        if (GameObject.Find("GameStateManager") == null)
        {
            GameObject stateObject = new GameObject("GameStateManager");
            stateObject.SetActive(false);
            GameStateManager stateManager = stateObject.AddComponent<GameStateManager>();
            for (int i = 0; i < States.Length; ++i)
            {
                GameState state = new GameState(States[i]);
                state.m_sceneNameToLoad = StateScenes[i];
                foreach (string next in States)
                    state.AddTransition(next, next);
                stateManager.m_states.Add(state);
            }
            stateObject.SetActive(true);
        }

        new GameObject(Name).AddComponent<Title>();
    }

    /// <summary>The game and chat servers the scene made.</summary>
    internal static readonly List<NetworkComponent> Servers = new List<NetworkComponent>();

    static void AddServer<T>(GameObject global, string name, int port) where T : NetworkComponent
    {
        GameObject child = new GameObject(name);
        child.transform.parent = global.transform;
        T server = child.AddComponent<T>();
        server.m_serverInfo = new ServerInfo();
        server.m_serverInfo.name = name;
        server.m_serverInfo.ip = "127.0.0.1";
        server.m_serverInfo.port = port;
        server.m_serverInfo.isCrypto = false;
        Servers.Add(server);
    }
}
