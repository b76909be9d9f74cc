// The engine player's part for the scenes after the first: each builder creates the objects its scene holds (the ones its GameMain and the other scripts look up), with their inspector values.
using System.Collections.Generic;
using SharedEngine.Cameras;
using SharedEngine.Game;
using SharedEngine.NativeBinder;
using SharedEngine.UI;
using UnityEngine;

public static class Scenes
{
    /// <summary>Registers the builder of every scene but the first (FirstScene builds "Title").</summary>
    public static void Register()
    {
        // GameState.BeginState loads it before every scene change: it holds nothing.
        EnginePlayer.RegisterScene("Empty", () => { });
        EnginePlayer.RegisterScene("LoginTitle", BuildLoginTitle);
        EnginePlayer.RegisterScene("Village", BuildVillage);
        EnginePlayer.RegisterScene("Dungeon", BuildDungeon);
        EnginePlayer.RegisterScene("HeroPvP", BuildHeroPvP);
        EnginePlayer.RegisterScene("DeckPvP", BuildDeckPvP);
        EnginePlayer.RegisterScene("Colosseum", BuildColosseum);
        EnginePlayer.RegisterScene("Raid", BuildRaid);
        EnginePlayer.RegisterScene("WorldBoss", BuildWorldBoss);
        EnginePlayer.RegisterScene("GuildDefense", BuildGuildDefense);
        EnginePlayer.RegisterScene(LicenceScene, BuildGoogleLVL);
    }

    /// <summary>The expansion-file build's first scene: the licence check, before Title.</summary>
    public const string LicenceScene = "GoogleLVL";

    /// <summary>
    /// What every scene holds and the code does not keep across scenes, part one: the main camera
    /// (with MRCameraScroll where the scene's GameMain scrolls it), UICamera and the two GUI nodes
    /// (GameMain.Awake), SoundPlayer and MusicPlayer (found by name; GlobalInitializer.Awake sets
    /// their volumes).
    /// </summary>
    internal static void AddSceneObjects(bool cameraScroll)
    {
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        if (cameraScroll)
            mainCamera.AddComponent<MRCameraScroll>();
        new GameObject("UICamera").AddComponent<Camera>();
        new GameObject(UIManager.ScaledGUI);
        new GameObject(UIManager.NonScaledGUI);

        new GameObject("SoundPlayer").AddComponent<SoundPlayer>();
        new GameObject("MusicPlayer").AddComponent<MusicPlayer>();
    }

    /// <summary>
    /// Part two, made once Global is there (the native kit CommonNativeBinder.Awake creates asks
    /// GlobalInitializer.IsInitialized, which would otherwise make a blank Global): CommonNativeBinder
    /// (found by name), the input devices, mouse, touch screen and the virtual pad (the signal a HUD
    /// button raises, Button1 for attack, goes to the scene's GameMain), and NativeMessageReceiver (ScreenDevice.Awake reads Camera.main).
    /// </summary>
    internal static void AddNativeBinderAndTouch()
    {
        new GameObject("CommonNativeBinder").AddComponent<CommonNativeBinder>().m_locale = Locale.KOR;
        GameObject input = new GameObject("Input");
        input.AddComponent<SharedEngine.Input.Mouse>();
        input.AddComponent<SharedEngine.Input.TouchScreen>();
        input.AddComponent<SharedEngine.Input.VirtualInputDevice>().m_signalCodesToUse.Add(SignalCode.Button1);
        // The Java side answers the stores through this object (UnitySendMessage by name).
        new GameObject("NativeMessageReceiver").AddComponent<NativeMessageReceiver>();
    }

    /// <summary>A GameMain on an inactive object: its inspector values are set before Awake, then Activate.</summary>
    static T AddGameMain<T>(string name) where T : GameMain
    {
        GameObject main = new GameObject(name);
        main.SetActive(false);
        return main.AddComponent<T>();
    }

    static void Activate(GameMain main)
    {
        main.gameObject.SetActive(true);
    }

    /// <summary>
    /// The battle and village scenes: their GameMain requires a NavMeshSector, which registers
    /// with the scene's World (FindObjectOfType) in Awake, and they scroll the main camera.
    /// </summary>
    static void AddWorldScene()
    {
        AddSceneObjects(true);
        AddNativeBinderAndTouch();
        new GameObject("World").AddComponent<World>();
        // The ground a tap on no UI and no character lands on (the touch devices' ray): flat at y 0.
        BoxCollider ground = new GameObject("Ground").AddComponent<BoxCollider>();
        ground.center = new Vector3(0f, -0.5f, 0f);
        ground.size = new Vector3(200f, 1f, 200f);
    }

    /// <summary>A marker the scene's scripts place things at, facing yaw degrees about the y axis.</summary>
    static Transform Point(string name, float x, float z, float yaw)
    {
        Transform point = new GameObject(name).transform;
        point.position = new Vector3(x, 0f, z);
        point.rotation = Quaternion.Euler(new Vector3(0f, yaw, 0f));
        return point;
    }

    /// <summary>count markers name1..nameN in a row along x, centred on (x, z).</summary>
    static Transform[] Row(string name, int count, float x, float z, float yaw)
    {
        Transform[] points = new Transform[count];
        for (int i = 0; i < count; ++i)
            points[i] = Point(name + (i + 1), x + (i - (count - 1) * 0.5f) * 2f, z, yaw);
        return points;
    }

    /// <summary>
    /// GoogleLVL (found by the Java side by its name) asks for the licence in Awake and loads
    /// Title once the expansion file is there; the licence stand-in refuses, so it stays.
    /// </summary>
    static void BuildGoogleLVL()
    {
        GameObject licence = new GameObject(LicenceScene);
        licence.SetActive(false);
        GoogleLVL check = licence.AddComponent<GoogleLVL>();
        check.m_packageName = AndroidStandIn.JavaSide.PackageName;
        check.m_nextScene = FirstScene.Name;
        licence.SetActive(true);
    }

    static void BuildLoginTitle()
    {
        AddSceneObjects(false);
        AddNativeBinderAndTouch();
        Activate(AddGameMain<LoginTitle>("LoginTitle"));
    }

    static void BuildVillage()
    {
        AddWorldScene();
        Village village = AddGameMain<Village>("Village");
        // ApplyDeck stands the three deck heroes here.
        village.m_heroPositions = Row("HeroPosition", 3, 0f, 0f, 180f);
        Activate(village);
    }

    static void BuildDungeon()
    {
        AddWorldScene();
        Dungeon dungeon = AddGameMain<Dungeon>("Dungeon");
        // Used only when no stage is selected (the scene started on its own): the party starts at the origin.
        SpawnData spawnData = ScriptableObject.CreateInstance<SpawnData>();
        spawnData.m_sceneName = "Dungeon";
        SpawnInfo start = new SpawnInfo();
        start.type = SpawnObjectType.StartPosition;
        spawnData.m_spawnList.Add(start);
        dungeon.m_spawnData = spawnData;
        Activate(dungeon);
    }

    static void BuildHeroPvP()
    {
        AddWorldScene();
        HeroPvP heroPvP = AddGameMain<HeroPvP>("HeroPvP");
        heroPvP.m_startPos1 = Point("StartPos1", -5f, 0f, 90f);
        heroPvP.m_startPos2 = Point("StartPos2", 5f, 0f, -90f);
        Activate(heroPvP);
    }

    static void BuildDeckPvP()
    {
        AddWorldScene();
        DeckPvP deckPvP = AddGameMain<DeckPvP>("DeckPvP");
        deckPvP.m_startPos1 = Point("StartPos1", -5f, 0f, 90f);
        deckPvP.m_startPos2 = Point("StartPos2", 5f, 0f, -90f);
        Activate(deckPvP);
    }

    static void BuildColosseum()
    {
        AddWorldScene();
        Colosseum colosseum = AddGameMain<Colosseum>("Colosseum");
        // Several positions: every hero of each side fights at once, one at each.
        colosseum.m_myTeamPos = new List<Transform>(Row("MyTeamPos", 3, -5f, 0f, 90f));
        colosseum.m_enemyTeamPos = new List<Transform>(Row("EnemyTeamPos", 3, 5f, 0f, -90f));
        Activate(colosseum);
    }

    static void BuildRaid()
    {
        AddWorldScene();
        Raid raid = AddGameMain<Raid>("Raid");
        raid.m_charactersPos = new List<Transform>(Row("CharacterPos", 3, -5f, 0f, 90f));
        raid.m_startPos2 = Point("BossPos", 5f, 0f, -90f);
        Activate(raid);
    }

    static void BuildWorldBoss()
    {
        AddWorldScene();
        // The dragon bosses' breath and meteor skills look up their spots by name.
        Row("BreathPos", 3, 0f, 2f, 0f);
        for (int i = 0; i < 16; ++i)
            Point("MeteorPos" + (i + 1), (i % 4 - 1.5f) * 3f, (i / 4 - 1.5f) * 3f, 0f);
        WorldBoss worldBoss = AddGameMain<WorldBoss>("WorldBoss");
        worldBoss.m_playerPos = Point("PlayerPos", -5f, 0f, 90f);
        worldBoss.m_worldBossPos = Point("WorldBossPos", 5f, 0f, -90f);
        worldBoss.m_dummyPos = Row("DummyPos", 3, 5f, 4f, -90f);
        Activate(worldBoss);
    }

    static void BuildGuildDefense()
    {
        AddWorldScene();
        GuildDefense guildDefense = AddGameMain<GuildDefense>("GuildDefense");
        guildDefense.m_startPosition = Point("StartPosition", 0f, 0f, 180f);
        Activate(guildDefense);
    }
}
