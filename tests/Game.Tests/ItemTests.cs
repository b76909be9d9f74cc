using Xunit;

/// <summary>Items, deck, upgrades, gamble and shops, from the returning player's HUD on the console.</summary>
public class ItemTests
{
    [Fact]
    public void SellingSeveralHeroesAddsTheirPriceToTheGold()
    {
        // Gold rises from 250000 to 253120, so the two heroes sell for 3120 together.
        string output = VillageTests.FromTheVillage("tap InvenButton;tap SellButton;tap InvenCharacter_new(Clone)#1;tap InvenCharacter_new(Clone)#2;tap SellButton;show;tap Yes;wait 30;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.SELL_ITEMS + ": replied", output);
        Assert.Contains("Sold.", output);
        Assert.Contains("Gold \"253120\"", output);
    }

    [Fact]
    public void TheDeckShowsItsHeroesAndTakesACardmonForAnEmptySlot()
    {
        // The frame prefix picks the item in the deck inventory rather than a same-named one
        // elsewhere.
        string output = VillageTests.FromTheVillage("tap DeckButton;show;tap CardmonSlot05;show;tap DeckInvenFrame/InvenCharacter_new(Clone)#1;wait 30;show");

        Assert.Contains("[DeckSettingFrame]", output);
        Assert.Contains("Name \"Knight\"", output);
        Assert.Contains("[DeckInvenFrame]", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.REGISTER_CARD_DECK + ": replied", output);
    }

    [Fact]
    public void AReinforcedHeroShowsTheSuccessScreen()
    {
        // Both frames hold items with the same names, so each tap names its frame; the 400-frame
        // wait covers the success animation.
        string output = VillageTests.FromTheVillage("tap InvenButton;tap InventoryFrame/InvenCharacter_new(Clone)#5;tap ReinforceButton;wait 30;" +
            "tap ReinforceFrame/InvenCharacter_new(Clone)#3;tap ReinforceFrame/ReinforceButton;tap Yes;wait 400;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.REINFORCE + ": replied", output);
        Assert.Contains("[ReinforceSuccessFrame]", output);
    }

    [Fact]
    public void AGambleDrawsAHero()
    {
        // The 300-frame wait lets the draw finish before the result is shown.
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
        // Gold rises from 250000 to 260000, while the cubic shop's purchase reports a failure.
        Assert.Contains("Gold \"260000\"", output);
        Assert.Contains("The purchase failed.", output);
    }

    [Fact]
    public void AGemIsEnchantedFromTheInventorysGemTab()
    {
        string output = VillageTests.FromTheVillage("tap InvenButton;tap GemTab;tap Enchant#1;wait 30;" +
            "tap GemEnchantItem(Clone)#1;tap GemEnchantItem(Clone)#1;tap EnchantButton;tap Yes;wait 100;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.ENCHANT_GEM + ": replied", output);
        Assert.Contains("[GemEnchantSuccessFrame]", output);
    }

    [Fact]
    public void AGemIsEquippedOnAHero()
    {
        string output = VillageTests.FromTheVillage("tap InvenButton;tap InventoryFrame/InvenCharacter_new(Clone)#1;tap GemEquipButton;wait 30;" +
            "tap EquipButton#1;show;tap Yes;wait 30;show");

        Assert.Contains("Equip Ruby?", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.EQUIP_GEM + ": replied", output);
        // The count is shown after the equip reply.
        Assert.Contains("ItemCount \"6/50\"", output);
    }

    [Fact]
    public void ALevelFortyHeroIsConverted()
    {
        string output = VillageTests.FromTheVillage("tap InvenButton;tap InventoryFrame/InvenCharacter_new(Clone)#1;tap ConversionButton;wait 30;tap Yes;wait 200;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.CONVERSION + ": replied", output);
        Assert.Contains("[ConversionResultFrame]", output);
    }

    [Fact]
    public void AHerosItemSetsAreListed()
    {
        string output = VillageTests.FromTheVillage("tap InvenButton;tap InventoryFrame/InvenCharacter_new(Clone)#1;tap ItemSetButton;wait 10;show");

        Assert.Contains("[ItemSetFrame]", output);
        Assert.Contains("Name \"Flame Guard\"", output);
    }

    [Fact]
    public void AHeroAtReinforceLevelFiveIsTranscended()
    {
        // For this hero the same ReinforceButton opens TranscendenceFrame instead of
        // ReinforceFrame.
        string output = VillageTests.FromTheVillage("tap InvenButton;tap InventoryFrame/InvenCharacter_new(Clone)#4;tap ReinforceButton;wait 30;" +
            "tap TranscendenceFrame/InvenCharacter_new(Clone)#1;tap TranscendenceFrame/ReinforceButton;wait 400;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.REINFORCE + ": replied", output);
        Assert.Contains("[TranscendenceResultFrame]", output);
    }

    [Fact]
    public void TheDeckResetAsksThenSendsTheDeck()
    {
        // The reset asks for confirmation first; the deck is sent only after Yes.
        string output = VillageTests.FromTheVillage("tap DeckButton;tap ResetButton;show;tap Yes;wait 30");

        Assert.Contains("Reset the deck?", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.REGISTER_CARD_DECK + ": replied", output);
    }

    [Fact]
    public void TheGemsAreSortedByType()
    {
        string output = VillageTests.FromTheVillage("tap InvenButton;tap GemTab;tap SortButton;show;tap Type;wait 10;show");

        Assert.Contains("[GemSortPopUpFrame]", output);
        Assert.Contains("SortText \"By gem type\"", output);
        // Sorting by type must run without any exception reaching the console.
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AGemOfAClosedSocketsTypeBuysTheSocket()
    {
        string output = VillageTests.FromTheVillage("tap InvenButton;tap InventoryFrame/InvenCharacter_new(Clone)#1;tap GemEquipButton;wait 30;" +
            "tap EquipButton#2;show;tap Yes;wait 30;show");

        // Cubic falls from 1200 to 1100 after paying 100 for the socket.
        Assert.Contains("Open a socket for Circle gem for 100 cubic?", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.BUY_GEM_SOCKET + ": replied", output);
        Assert.Contains("Cubic \"1100\"", output);
    }

    [Fact]
    public void AHeroIsSoldFromItsInfo()
    {
        string output = VillageTests.FromTheVillage("tap InvenButton;tap InventoryFrame/InvenCharacter_new(Clone)#3;tap SellButton;tap Yes;wait 30;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.SELL + ": replied", output);
        Assert.Contains("Sold.", output);
        // A single sale takes gold from 250000 to 251560.
        Assert.Contains("Gold \"251560\"", output);
    }

    [Fact]
    public void ALevelFortySalamanderTransforms()
    {
        // The cardmon tab has to be chosen before its first item can be picked.
        string output = VillageTests.FromTheVillage("tap InvenButton;tap CardmonTab;tap InventoryFrame/InvenCharacter_new(Clone)#1;tap TransformButton;wait 10;" +
            "tap CardmonTransformFrame/TransformButton;wait 200;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.TRANSFORM + ": replied", output);
        Assert.Contains("[TransformResultFrame]", output);
        Assert.Contains("Name \"Flame Salamander\"", output);
    }
}
