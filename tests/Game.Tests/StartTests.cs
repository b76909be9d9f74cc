using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameServerStandIn;
using Shared.Data;
using Shared.UnityDebug;
using SharedEngine.Game;
using SharedEngine.UI;
using UnityEngine;
using Xunit;

public class StartTests : IDisposable
{
    /// <summary>
    /// Keeps every level, so a test can search the loader's log lines.
    /// </summary>
    sealed class LogRecorder : Shared.UnityDebug.ILogger
    {
        public readonly List<string> Lines = new List<string>();
        public void Error(string message) { Lines.Add(message); }
        public void Warning(string message) { Lines.Add(message); }
        public void Info(string message) { Lines.Add(message); }
        public void Always(string message) { Lines.Add(message); }
        public void Desc(string message) { Lines.Add(message); }
        public void Break() { }
    }

    readonly StandInServer m_game = new StandInServer(0);
    readonly StandInServer m_chat = new StandInServer(0);
    readonly LogRecorder m_log = new LogRecorder();
    readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "StartTests" + Guid.NewGuid().ToString("N"));

    public StartTests()
    {
        // Reset comes before DataPath and LocalSaveData.Load so the fresh save is read from this
        // test's folder.
        EnginePlayer.Reset();
        // A phone of its own: nothing saved by another test or run.
        EnginePlayer.DataPath = m_dataPath;
        LocalSaveData.Load();
        // Added before the load so its lines are caught; Log is static, so Dispose must remove it.
        Log.AddLog(m_log);
        // The tables are static and loaded once a run: each test starts from an unloaded set.
        typeof(MRTable).GetField("s_isLoadedTable", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Must follow the flag reset, or the tables are not loaded again.
        FirstScene.Load(m_game.Port, m_chat.Port);
    }

    public void Dispose()
    {
        Log.RemoveLog(m_log);
        m_game.Dispose();
        m_chat.Dispose();
        EnginePlayer.Reset();
        EnginePlayer.DataPath = null;
        if (Directory.Exists(m_dataPath))
            Directory.Delete(m_dataPath, true);
    }

    /// <summary>
    /// Advances the engine one frame per step; also handed to ConsoleScreen.Tap.
    /// </summary>
    static void Run(int frames)
    {
        for (int i = 0; i < frames; ++i)
            EnginePlayer.Step();
    }

    [Fact]
    public void TheStartShowsTheTitleScreenWithTheShippedTables()
    {
        Run(30);

        Assert.Equal(GameStateMode.Title, GlobalData.GameStateMode);
        Assert.NotNull(GameObject.Find("ScaledGUI").transform.Find("title(Clone)"));
        string screen = ConsoleScreen.Show();
        Assert.Contains("[TitleFrame]", screen);
        Assert.Contains("Version \"v1\"", screen);
        Assert.Contains("LoginButton [tap]", screen);
        Assert.DoesNotContain(m_log.Lines, line => line.Contains("AssetArchive.Load"));
        Assert.Null(EnginePlayer.LastException);
        string text = null;
        Assert.NotNull(StringTable.GetProperty(21, ref text));
        Assert.True(CharacterTable.Count >= 2);
    }

    [Fact]
    public void ATapOnTheTitleReachesItsScriptThroughTheStateEvent()
    {
        Run(30);

        Assert.NotNull(ConsoleScreen.Tap("LoginButton", Run));
        Run(5);

        // UITitle.OpenLoginUI opens the story on the first launch.
        Assert.NotNull(UIManager.Instance.Find("StoryFrame"));
        Assert.StartsWith("[StoryFrame]", ConsoleScreen.Show());
    }

    [Fact]
    public void ATableThatDoesNotParseStopsTheLoadWithTheSerializerError()
    {
        // The shipped files are copied and only the copy is broken, so other tests keep valid
        // tables.
        string shipped = EnginePlayer.ResourcesPath;
        string copy = Path.Combine(Path.GetTempPath(), "BrokenTable" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(copy, Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        File.WriteAllText(Path.Combine(copy, "AssetBundle", "Table", "CS_Stage.xml"), "<StageTable><Stages>");
        EnginePlayer.ResourcesPath = copy;
        // Drops table assets already held so the copy is read from the new path.
        AssetManager.Table.DestroyAllResource();
        try
        {
            Run(30);
        }
        finally
        {
            EnginePlayer.ResourcesPath = shipped;
            AssetManager.Table.DestroyAllResource();
            Directory.Delete(copy, true);
        }

        Assert.IsType<InvalidOperationException>(EnginePlayer.LastException);
        Assert.Contains("XML", EnginePlayer.LastException.Message);
        Assert.Contains(m_log.Lines, line => line.Contains("Table Derialize : StageTable"));
        // Loading stops at StageTable; RewardTable, which comes after it, is never reached.
        Assert.DoesNotContain(m_log.Lines, line => line.Contains("Table Derialize : RewardTable"));
    }

    [Fact]
    public void GameServerDecodesTheReplyOfEveryLoginRequest()
    {
        Run(1);
        // m_packetMap maps a packet ID to the reply type decoded for it.
        var replies = (Dictionary<ushort, Type>)typeof(GameServer)
            .GetField("m_packetMap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MRNetwork.GameServer);

        foreach (MRProtocol request in new MRProtocol[] {
            new PKT_MR_CS_LOGIN_PLATFORM(), new PKT_MR_CS_TUTORIAL_INFO(), new PKT_MR_CS_CUBIC_PRICE_LIST(),
            new PKT_MR_CS_CUBIC_EVENT_INFO(), new PKT_MR_CS_GAMBLE_LIST(), new PKT_MR_CS_COLLECTION_INFO(),
            new PKT_MR_CS_COLLECTION_REWARD_LIST(), new PKT_MR_CS_CHARACTER_INFO(), new PKT_MR_CS_CARDMON_INFO(),
            new PKT_MR_CS_GEM_INFO(), new PKT_MR_CS_ENCHANTED_GEM_INFO(), new PKT_MR_CS_ATTENDANCE_CALENDAR(),
            new PKT_MR_CS_VIP_INFO(), new PKT_MR_CS_GUILD_INFO(), new PKT_MR_CS_FIRST_PURCHASE_EVENT_INFO(),
            new PKT_MR_CS_TIME_EVENT_INFO(), new PKT_MR_CS_MiSSION_TYPE_INFO() })
        {
            Assert.True(replies.ContainsKey(request.packetID), request.GetType().Name);
            var reply = (Network.CalsaNexProtocol)Activator.CreateInstance(replies[request.packetID]);
            // A reply must carry the same packetID as its request.
            Assert.Equal(request.packetID, reply.packetID);
        }
    }

    [Fact]
    public void ItemCountsStopAtTheirCaps()
    {
        Run(1);
        int message;
        // The Gold cap is 99999999: 99999990 + 9 passes, + 10 reaches 100000000 and is refused
        // with message 360.
        UserData.Instance.Gold = 99999990;
        Assert.True(UserData.IsValidItemCount(MR.ItemType.Gold, 9, out message));
        Assert.False(UserData.IsValidItemCount(MR.ItemType.Gold, 10, out message));
        Assert.Equal(360, message);

        // 19999 + 2 = 20001 is over the EP cap, refused with 364.
        UserData.Instance.EP = 19999;
        Assert.False(UserData.IsValidItemCount(MR.ItemType.EP, 2, out message));
        Assert.Equal(364, message);
        // Gamble has no cap, even at long.MaxValue; message is then 0.
        Assert.True(UserData.IsValidItemCount(MR.ItemType.Gamble, long.MaxValue, out message));
        Assert.Equal(0, message);
    }

    [Fact]
    public void LocalStringSplitsGuildNamesAndCoversTheLocales()
    {
        // "#$" marks the guild name at the front of the text.
        Assert.Equal("Lions", LocalString.GetGuildName("#$Lions#$hello"));
        Assert.Equal("hello", LocalString.RemoveGuildName("#$Lions#$hello"));
        Assert.Null(LocalString.GetGuildName("no guild"));
        foreach (Locale locale in new[] { Locale.KOR, Locale.TAI, Locale.ENG, Locale.CHN })
            Assert.False(string.IsNullOrEmpty(LocalString.FileLoading[(int)locale]));
    }
}
