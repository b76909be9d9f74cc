// The engine player's part for the first scene: it creates the objects the scene holds, with the
// settings their inspectors would hold, and adds Title, the scene's GameMain.
using System.Collections.Generic;
using SharedEngine.Game;
using SharedEngine.Network;
using SharedEngine.NativeBinder;
using SharedEngine.UI;
using UnityEngine;

public static class FirstScene
{
    public const string Name = "Title";

    static readonly string[] States = { "Title", "LoginTitle", "Village", "Dungeon", "PVP", "Colosseum", "Raid", "GuildDefense" };

    /// <summary>Loads the first scene, with the game and chat servers at 127.0.0.1.</summary>
    public static void Load(int gamePort, int chatPort)
    {
        Application.LoadLevel(Name);

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        new GameObject("UICamera").AddComponent<Camera>();
        new GameObject(UIManager.ScaledGUI);
        new GameObject(UIManager.NonScaledGUI);

        new GameObject("SoundPlayer").AddComponent<SoundPlayer>();
        new GameObject("MusicPlayer").AddComponent<MusicPlayer>();

        GameObject global = new GameObject("Global");
        MRInitializer initializer = global.AddComponent<MRInitializer>();
        initializer.m_isAllAssetIncluded = true;
        global.AddComponent<ScriptInitialize>();
        AddServer<GameServer>(global, "GameServer", gamePort);
        AddServer<ChatServer>(global, "ChatServer", chatPort);
        MRNetwork network = global.AddComponent<MRNetwork>();
        network.m_gameServerName = "GameServer";
        network.m_chatServerName = "ChatServer";

        UIManager uiManager = new GameObject("UIManager").AddComponent<UIManager>();
        uiManager.m_instanceMessageBoxName = new List<string> { "InstantMessageBox" };
        uiManager.m_activityIndicatorName = "ActivityIndicator";
        uiManager.m_loadingUIName = "LoadingFrame";

        new GameObject("CommonNativeBinder").AddComponent<CommonNativeBinder>().m_locale = Locale.KOR;

        GameObject stateObject = new GameObject("GameStateManager");
        stateObject.SetActive(false);
        GameStateManager stateManager = stateObject.AddComponent<GameStateManager>();
        foreach (string name in States)
        {
            GameState state = new GameState(name);
            state.m_sceneNameToLoad = name;
            foreach (string next in States)
                state.AddTransition(next, next);
            stateManager.m_states.Add(state);
        }
        stateObject.SetActive(true);

        new GameObject("Title").AddComponent<Title>();
    }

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
    }
}
