using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// The stage battle as a player runs it from the village: the start's own program, on a phone of
/// its own, with the returning player's data file and the stage's start reply.
/// </summary>
public class BattleTests
{
    /// <summary>The stage's start reply (STAGE_START): success, the stage key, the rewards to pick up.</summary>
    const string StageStart = @"  ""STAGE_START"": [
    {""result"": 0}, {""remainingGold"": 250000}, {""stageKey"": 900001}, {""stageID"": 101}, {""rewardGold"": 150},
    {""reward0"": 1}, {""reward1"": 2}, {""reward2"": 0}, {""friendNickName"": """"}, {""ep"": 39}, {""epLeftSec"": 300}
  ],
";

    static string RepoFile(params string[] parts)
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string path = Path.Combine(dir.FullName, Path.Combine(parts));
            if (File.Exists(path))
                return path;
        }
        throw new FileNotFoundException(Path.Combine(parts));
    }

    static string RunStart(string commands)
    {
        string start = Path.Combine(AppContext.BaseDirectory, "TitleScene.dll");
        string phone = Path.Combine(Path.GetTempPath(), "BattleTests" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(phone);
        string player = Path.Combine(phone, "player.json");
        string data = File.ReadAllText(RepoFile("stubs", "GameServer", "ReturningPlayer.json"));
        if (!data.Contains("\"STAGE_START\""))
            data = data.Insert(data.IndexOf('{') + 1, "\n" + StageStart);
        File.WriteAllText(player, data);
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.ArgumentList.Add(start);
        info.ArgumentList.Add("0");
        info.ArgumentList.Add("--player");
        info.ArgumentList.Add(player);
        info.Environment["TMPDIR"] = phone;
        try
        {
            using (Process process = Process.Start(info))
            {
                process.ErrorDataReceived += (sender, e) => { };
                process.BeginErrorReadLine();
                process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(180000));
                return output;
            }
        }
        finally
        {
            Directory.Delete(phone, true);
        }
    }

    [Fact]
    public void AStageFromTheVillageStartsTheDungeonWithTheDeck()
    {
        string output = RunStart("tap LoginButton;wait 1500;tap CloseButton;tap CloseButton;tap ExploreButton;wait 30;"
            + "tap ExploreStageGroupItem(Clone);wait 10;show;tap StartButton;tap Yes;wait 200;show");
        // The stage select shows the group's stage and its difficulties.
        Assert.Contains("[StageSelectFrame]", output);
        Assert.Contains("Normal (Selected) [tap]", output);
        // The start reply loads the stage's scene: the HUD with the deck's waiting heroes (levels 18 and 15).
        Assert.Contains("[DungeonHUD]", output);
        Assert.Contains("StartText \"Stage Start!\"", output);
        Assert.Contains("Level \"18\"", output);
        Assert.Contains("Level \"15\"", output);
    }
}
