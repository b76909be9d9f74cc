using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// The login from the title, as a player runs it: the start's own program, on a phone of its own
/// (a fresh data folder), fed console commands.
/// </summary>
public class LoginTests
{
    internal static string RepoFile(params string[] parts)
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string path = Path.Combine(dir.FullName, Path.Combine(parts));
            if (File.Exists(path))
                return path;
        }
        throw new FileNotFoundException(Path.Combine(parts));
    }

    /// <summary>Runs the start with the player's data file and the commands; its standard output.</summary>
    internal static string RunStart(string playerFile, string commands)
    {
        string start = Path.Combine(AppContext.BaseDirectory, "TitleScene.dll");
        string phone = Path.Combine(Path.GetTempPath(), "LoginTests" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(phone);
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
        info.ArgumentList.Add(RepoFile("stubs", "GameServer", playerFile));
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
                Assert.True(process.WaitForExit(120000));
                return output;
            }
        }
        finally
        {
            Directory.Delete(phone, true);
        }
    }

    [Fact]
    public void ANewAccountPlaysTheStoryAndNamesItselfInTheTutorial()
    {
        string output = RunStart("NewAccount.json",
            "tap LoginButton;show;wait 800;show;tap SkipButton;tap Yes;tap OK;show;tap OK;" +
            "tap NicknameEdit;type Hero1;tap OK;wait 300;show");

        Assert.Contains("[StoryFrame]", output);
        Assert.Contains("[TutorialFrame]", output);
        Assert.Contains("Nicknames must be", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.TUTORIAL_CLEAR + ": replied", output);
        Assert.Contains("[VillageHUD]", output);
        Assert.Contains("Nickname \"Hero1\"", output);
    }

    [Fact]
    public void AReturningPlayerReachesTheVillageWithTheDataFilesValues()
    {
        string output = RunStart("ReturningPlayer.json", "tap LoginButton;wait 800;show");
        string village = output.Substring(output.LastIndexOf("tapped LoginButton", StringComparison.Ordinal));

        Assert.Contains("[VillageHUD]", village);
        Assert.Contains("Nickname \"Hero\"", village);
        Assert.Contains("Gold \"250000\"", village);
        Assert.Contains("Cubic \"1200\"", village);
        Assert.Contains("[CalendarFrame]", village);
        Assert.Contains("[NoticeFrame]", village);
    }
}
