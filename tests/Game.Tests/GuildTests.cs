using Xunit;

/// <summary>The guild and the part-time jobs, on the console.</summary>
public class GuildTests
{
    [Fact]
    public void TheMasterDonatesToTheGuild()
    {
        // Gold falls from the returning player's 250000 to 240000 after a 10000 donation.
        string output = VillageTests.FromTheVillage("tap GuildButton;wait 30;show;tap GiveButton;tap Gold10000;tap Yes;wait 30;show");

        Assert.Contains("GMText \"Hero\"", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.GUILD_DONATE + ": replied", output);
        Assert.Contains("Gold \"240000\"", output);
    }

    [Fact]
    public void AGuildNoticeIsTypedAndSent()
    {
        // The typed notice holds no ';', since that character separates commands.
        string output = VillageTests.FromTheVillage("tap GuildButton;wait 30;tap ChangeNoticeButton;tap NoticeEdit;type Raid at 20:00 sharp.;tap ChangeButton;wait 30;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.GUILD_INFO_MODIFY + ": replied", output);
    }

    [Fact]
    public void APartTimePlacesPayIsCollected()
    {
        // The first visit skips the part-time tutorial; the second opens the frame where the pay
        // is collected.
        string output = VillageTests.FromTheVillage("tap PartTimeButton;wait 10;tap SkipButton;tap Yes;tap PartTimeButton;wait 30;show;tap GoldGetButton;wait 30;show");

        Assert.Contains("[PartTimeFrame]", output);
        Assert.Contains("Gold collected.", output);
    }

    [Fact]
    public void ANewAccountWithoutAGuildIsToldToNameTheOneItCreates()
    {
        // The first OKButton with an empty name brings up the name rule, and OK dismisses it
        // before the name is typed.
        string output = LoginTests.RunStart("NewAccount.json",
            "tap LoginButton;wait 1200;tap SkipButton;tap Yes;tap NicknameEdit;type Hero1;tap OK;wait 600;tap CloseButton;tap CloseButton;" +
            "tap GuildButton;wait 30;show;tap GuildCreateButton;tap OKButton;show;tap OK;" +
            "tap GuildNameEdit;type Silver Dawn;tap OKButton;wait 30;show");

        Assert.Contains("Dawnguard", output);
        Assert.Contains("Guild names must be", output);
        Assert.Contains("Guild Silver Dawn created!", output);
    }

    [Fact]
    public void TheMasterChangesTheGuildsEmblem()
    {
        string output = VillageTests.FromTheVillage("tap GuildButton;wait 30;tap ChangeMarkButton;tap GuildMarkItem(Clone)#3;tap ChangeButton;wait 30");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.GUILD_SET_MARK + ": replied", output);
    }
}
