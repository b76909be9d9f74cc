using System;
using System.Linq;
using Xunit;

/// <summary>The login from the title, as a player runs it on the start's console.</summary>
public class LoginTests
{
    /// <summary>
    /// Shared with the other console tests that start from a given player file.
    /// </summary>
    internal static string RunStart(string playerFile, string commands)
    {
        return TheStart.RunAs(playerFile, commands);
    }

    [Fact]
    public void ANewAccountPlaysTheStoryAndNamesItselfInTheTutorial()
    {
        // The first OK with no nickname brings up the nickname rule, and the next OK dismisses it
        // before typing.
        string output = RunStart("NewAccount.json",
            "tap LoginButton;show;wait 1200;show;tap SkipButton;tap Yes;tap OK;show;tap OK;" +
            "tap NicknameEdit;type Hero1;tap OK;wait 600;show");

        Assert.Contains("[StoryFrame]", output);
        Assert.Contains("[TutorialFrame]", output);
        Assert.Contains("Nicknames must be", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.TUTORIAL_CLEAR + ": replied", output);
        Assert.Contains("[VillageHUD]", output);
        Assert.Contains("Nickname \"Hero1\"", output);
    }

    [Fact]
    public void ANewAccountPlaysTheVillageTutorialThroughWithNext()
    {
        // Each tap turns a page or touches what the tutorial points at: the gamble button and item
        // (a hero's draw, then a cardmon's, 90 frames for the draw's animation), the deck's slots
        // and items, the closes.
        Func<int, string> next = pages => string.Concat(Enumerable.Repeat("tap NextButton;wait 30;", pages));
        // The wait after each page is 30 frames, and 90 after the two draws. That makes 24
        // NextButton taps: 4 + 1 + 4 + 1 + 12 before the nickname and 2 after it.
        string output = RunStart("NewAccount.json", "tap LoginButton;wait 1200;" +
            next(4) + "tap NextButton;wait 90;" + next(4) + "tap NextButton;wait 90;" + next(12) +
            "tap NicknameEdit;type Hero1;tap OK;wait 30;" + next(2) + "wait 600;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.TUTORIAL_CLEAR + ": replied", output);
        Assert.Contains("Nickname \"Hero1\"", output);
        Assert.Contains("[CharacterTag]", output);
    }

    [Fact]
    public void AReturningPlayerReachesTheVillageWithTheDataFilesValues()
    {
        string output = RunStart("ReturningPlayer.json", "tap LoginButton;wait 1500;show");
        // The title screen shows up before the login, so only the output after the last login tap
        // is checked.
        string village = output.Substring(output.LastIndexOf("tapped LoginButton", StringComparison.Ordinal));

        Assert.Contains("[VillageHUD]", village);
        Assert.Contains("Nickname \"Hero\"", village);
        // These are the player file's values; the gold and cubic changes in other tests start from
        // 250000 and 1200.
        Assert.Contains("Gold \"250000\"", village);
        Assert.Contains("Cubic \"1200\"", village);
        Assert.Contains("[CalendarFrame]", village);
        Assert.Contains("[NoticeFrame]", village);
    }

    [Fact]
    public void AFacebookJoinFromTheVillageReloadsItWithTheLoginRepliesNickname()
    {
        string output = VillageTests.FromTheVillage("tap JoinButton;tap FacebookLoginButton;wait 2000;show");
        string join = output.Substring(output.IndexOf("tapped FacebookLoginButton", StringComparison.Ordinal));

        // The Facebook request is logged with the LOGIN id in parentheses beside its own.
        Assert.Contains("[server] " + (int)MR_PROTOCOL.LOGIN_FACEBOOK + " (" + (int)MR_PROTOCOL.LOGIN + "): replied", join);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.CHARACTER_INFO + ": replied", join);
        Assert.Contains("[VillageHUD]", join);
        Assert.Contains("Nickname \"Hero\"", join);
    }
}
