using Xunit;

/// <summary>Items, deck, upgrades, gamble and shops, from the returning player's HUD on the console.</summary>
public class ItemTests
{
    [Fact]
    public void SellingSeveralHeroesAddsTheirPriceToTheGold()
    {
        string output = VillageTests.FromTheVillage("tap InvenButton;tap SellButton;tap InvenItem(Clone)#1;tap InvenItem(Clone)#2;tap SellButton;show;tap Yes;wait 30;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.SELL_ITEMS + ": replied", output);
        Assert.Contains("Sold.", output);
        Assert.Contains("Gold \"253120\"", output);
    }

    [Fact]
    public void TheDeckShowsItsHeroesAndTakesACardmonForAnEmptySlot()
    {
        string output = VillageTests.FromTheVillage("tap DeckButton;show;tap CardmonSlot05;show;tap DeckInvenFrame/InvenItem(Clone)#1;wait 30;show");

        Assert.Contains("[DeckSettingFrame]", output);
        Assert.Contains("Name \"Knight\"", output);
        Assert.Contains("[DeckInvenFrame]", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.REGISTER_CARD_DECK + ": replied", output);
    }

    [Fact]
    public void AReinforcedHeroShowsTheSuccessScreen()
    {
        string output = VillageTests.FromTheVillage("tap InvenButton;tap InventoryFrame/InvenItem(Clone)#5;tap ReinforceButton;wait 30;" +
            "tap ReinforceFrame/InvenItem(Clone)#3;tap ReinforceFrame/ReinforceButton;tap Yes;wait 400;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.REINFORCE + ": replied", output);
        Assert.Contains("[ReinforceSuccessFrame]", output);
    }

    [Fact]
    public void AGambleDrawsAHero()
    {
        string output = VillageTests.FromTheVillage("tap GambleButton;wait 30;tap GambleFrame/GambleButton;tap Yes;wait 300;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.GAMBLE + ": replied", output);
        Assert.Contains("[GambleResult_01]", output);
        Assert.Contains("Name \"Gunner\"", output);
    }

    [Fact]
    public void TheGoldShopSellsAndTheStoreBuysNothing()
    {
        string output = VillageTests.FromTheVillage("tap GoldShopButton;tap ShopItem(Clone);tap BuyButton;wait 30;show;tap CloseButton;" +
            "tap CubicShopButton;tap CubicShopItem(Clone);tap BuyButton;wait 30;show");

        Assert.Contains("Purchase complete.", output);
        Assert.Contains("Gold \"260000\"", output);
        Assert.Contains("The purchase failed.", output);
    }
}
