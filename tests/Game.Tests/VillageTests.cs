using System;
using Xunit;

/// <summary>The village's screens, from the returning player's HUD, as the player taps them on the console.</summary>
public class VillageTests
{
    /// <summary>The returning player in the village, the notice and the calendar closed, then the commands; what was printed after them.</summary>
    internal static string FromTheVillage(string commands)
    {
        // Logs in, waits, closes the notice and then the calendar, shows the screen, then runs the
        // given commands.
        string output = LoginTests.RunStart("ReturningPlayer.json", "tap LoginButton;wait 2000;tap CloseButton;tap CloseButton;show;" + commands);
        // Ordinal, so the match does not depend on the current culture.
        int start = output.IndexOf("tapped CloseButton", StringComparison.Ordinal);
        // The whole output is the failure message, so a broken run shows what the console printed.
        Assert.True(start >= 0, output);
        string village = output.Substring(start);
        Assert.Contains("[VillageHUD]", village);
        return village;
    }

    [Fact]
    public void AnAcceptedPostAddsItsGoldToTheHud()
    {
        string output = FromTheVillage("tap NewsButton;wait 30;tap AcceptButton#1;wait 30;show");

        Assert.Contains("Item received.", output);
        Assert.Contains("Gold \"255000\"", output);
    }

    [Fact]
    public void ANoteNeedsANicknameThenGoesToTheServer()
    {
        // The first SendButton with no nickname gives the warning; OK closes it before the real
        // send.
        string output = FromTheVillage("tap NewsButton;tap SendNoteButton;tap SendButton;show;tap OK;" +
            "tap NicknameEditBox;type Sera;tap ContentEditBox;type Hello there;tap SendButton;wait 30;show");

        Assert.Contains("Enter a nickname.", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.SEND_NOTE + ": replied", output);
        Assert.Contains("Note sent.", output);
    }

    [Fact]
    public void ASearchedNicknameCanBeAskedToBeAFriend()
    {
        string output = FromTheVillage("tap FriendButton;tap RecommendTab;tap SearchEdit;type Zed;tap SearchButton;wait 30;show;tap Add#1;wait 30;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.FRIEND_SEARCH + ": replied", output);
        Assert.Contains("Nickname \"Zed\"", output);
        Assert.Contains("Friend request sent.", output);
    }

    [Fact]
    public void AFacebookFriendIsInvitedAndTheServersReplyCountsIt()
    {
        string output = FromTheVillage("tap FriendButton;wait 30;tap FBInviteListTab;tap FacebookConnectButton;wait 60;tap Add#1;wait 60;show");

        Assert.Contains("FBNickname \"Ana Park\"", output);
        // Only Ana Park may be listed to invite; Cleo Han must not appear.
        Assert.DoesNotContain("FBNickname \"Cleo Han\"", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.FACEBOOK_FRIEND_INVITE + ": replied", output);
        Assert.Contains("InviteCount \"Invited: 1\"", output);
    }

    [Fact]
    public void AChatMessageComesBackIntoTheList()
    {
        string output = FromTheVillage("tap ChatButton;tap ChatEditBox;type hello all;wait 30;show");

        Assert.Contains("handed back", output);
        Assert.Contains("Hero : #ffffff#hello all", output);
    }

    [Fact]
    public void AnEmptyCouponIsRefusedAndATypedOneIsSent()
    {
        string output = FromTheVillage("tap MenuButton;tap GameMenuItem(Clone)#2;tap SendButton;show;tap OK;" +
            "tap CouponnameEdit;type ABCD1234EFGH5678;tap SendButton;wait 30;show");

        Assert.Contains("This coupon cannot be used on this account.", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.CHECK_COUPON + ": replied", output);
    }

    [Fact]
    public void TheVipRewardOfTheReachedGradeIsAccepted()
    {
        string output = FromTheVillage("tap VIPButton;wait 10;tap VIPGradeItem(Clone)#2;show;tap RewardButton;wait 30;show");

        Assert.Contains("RewardButton (Active)", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.ACCEPT_VIP_REWARD + ": replied", output);
        // Searched only after the last reward reply, so the button must turn Deactive after the
        // server answered, not before.
        Assert.Contains("RewardButton (Deactive)", output.Substring(output.LastIndexOf("[server] " + (int)MR_PROTOCOL.ACCEPT_VIP_REWARD, StringComparison.Ordinal)));
    }

    [Fact]
    public void AnAlbumCollectionRewardIsClaimed()
    {
        string output = FromTheVillage("tap AlbumButton;tap HeroCollection;tap SelectedGradeButton;tap Grade04;show;tap RewardButton;wait 30;show");

        Assert.Contains("Hero Collection II", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.COLLECTION_REWARD + ": replied", output);
        Assert.Contains("Done.", output);
    }

    [Fact]
    public void AnUnfinishedMissionsGambleRewardOpensItsTooltip()
    {
        string output = FromTheVillage("tap MissionButton;wait 30;tap RewardButton#4;show");

        Assert.Contains("[ItemDescTooltip]", output);
        Assert.Contains("Message \"Hero draw: grade 3 to 4\"", output);
    }

    [Fact]
    public void ADraggedSoundSliderIsSavedInTheConfigWhenTheOptionsClose()
    {
        // A fresh phone folder, deleted in finally, so the saved Config.xml is this run's alone.
        string phone = TheStart.NewPhone();
        try
        {
            TheStart.Run(phone, "tap LoginButton;wait 1500;tap CloseButton;tap CloseButton;tap OptionButton;wait 30;" +
                "drag SFXSliderBar 700 585;tap OptionFrame/CloseButton;wait 30",
                "--player", TheStart.RepoFile("stubs", "GameServer", "ReturningPlayer.json"));

            // Config.xml is written when the options frame closes.
            string config = System.IO.File.ReadAllText(System.IO.Path.Combine(phone, "UnityEngineStandIn", "Data", "Config.xml"));
            Assert.Contains("SFXVolume=\"0.5217391\"", config);
        }
        finally
        {
            System.IO.Directory.Delete(phone, true);
        }
    }

    [Fact]
    public void TheHudBadgesFollowTheDataFile()
    {
        // The badges come from ReturningPlayer.json, not from any tap.
        string output = FromTheVillage("wait 10;show");

        Assert.Contains("NewPost (Active)", output);
        Assert.Contains("NewMission (Active)", output);
        Assert.Contains("NewPartTime (Deactive)", output);
    }
}
