/*
 * Exercises the game's paid paths through UnityPurchasing.SetPaid: gem packs, the starter and
 * multiplier packs, the VIP subscription, listed and mega-sale offers, buying tickets with gems,
 * rewarded videos, and remove-ads, restore and privacy consent on the title screen. Most tests
 * first try a purchase unpaid and check that nothing changed, then mark the product paid and check
 * the exact gain. Results are read from the latest autosave or from the screen text.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// In-app purchases through the billing stand-in, which declines whatever a test has not marked
// paid; offers, tickets, rewarded videos, and on the title remove-ads, restore and consent.
public class PurchaseTests : GameTest
{
    /// <summary>
    /// The ready save is already level 4; the VIP test asks for 10.
    /// </summary>
    private void Ready(int level = 4)
    {
        Play(data => data["user"]["level"] = level);
    }

    /// <summary>
    /// Waits 1.1 s so the autosave has written the latest changes, then returns the user object
    /// from that save.
    /// </summary>
    private JsonData User()
    {
        Do("wait 1.1");
        return LastSave()["user"];
    }

    // Runs the commands with the products marked paid, and unmarks them after.
    private void Paid(string[] products, params string[] commands)
    {
        foreach (string product in products)
        {
            UnityPurchasing.SetPaid(product);
        }
        // The finally block unmarks the products even when a command throws, so a paid mark cannot
        // carry into a later test.
        try
        {
            Do(commands);
        }
        finally
        {
            foreach (string product in products)
            {
                UnityPurchasing.SetPaid(product, false);
            }
        }
    }

    private const string BuyFirstPack = "click SCInAppCell.cellIcon_PointerDown 1";

    [Fact]
    public void AGemPackUnpaidGivesNothingPaidGivesItsGemsOnce()
    {
        Ready();
        Do("click SCInAppPopUp.Gems_InappsClicked");
        string screen = Do("screen");
        Assert.Contains("titleLabelCell1: Handful of gems", screen);
        Assert.Contains("itemValueLabelCell1: 20", screen);
        Assert.Contains("titleLabelCell2: Bag of gems", screen);
        Assert.DoesNotContain("Starter pack", screen);

        Do(BuyFirstPack, "click SCInAppCell.cellIcon_PointerUp");
        // Unpaid, the save still holds the starting 50 gems.
        Assert.Equal(50, (int)User()["bucks"]);

        UnityPurchasing.SetPaid("farm.gems.pack1");
        try
        {
            Do(BuyFirstPack, "click SCInAppCell.cellIcon_PointerUp");
            // The paid pack adds its 20 gems, so 50 becomes 70.
            Assert.Contains("currencyStatLabel_: 70", Do("screen"));
            // The store consumed that payment: buying again is declined.
            Do(BuyFirstPack, "click SCInAppCell.cellIcon_PointerUp");
            Assert.Equal(70, (int)User()["bucks"]);
        }
        finally
        {
            // The product is unmarked here by hand because the test needs the mark across two
            // commands with an assertion between them.
            UnityPurchasing.SetPaid("farm.gems.pack1", false);
        }
    }

    [Fact]
    public void TheStarterPackPaysItsContentsAndHandsOverToTheMultiplierPack()
    {
        Ready();
        Do("click SCControlLayer.staterPackPressed");
        Assert.Contains("decoTitleLable_: Gnome", Do("screen"));
        Do("click SCStarterPackPopUp.purchaseButtonPressed");
        // The unpaid press leaves the starting 500 coins.
        Assert.Equal(500, (int)User()["coins"]);

        Paid(new[] { "com.example.harvestapp.starter_gems_1" }, "click SCStarterPackPopUp.purchaseButtonPressed", "wait 0.5");
        JsonData user = User();
        // The paid pack adds 500 coins and 50 gems and puts its item first in the inventory.
        Assert.Equal(1000, (int)user["coins"]);
        Assert.Equal(100, (int)user["bucks"]);
        Assert.Equal("1_2_4", (string)LastSave()["inventory"][0]["cid"]);
        Assert.Contains("multiPackTimeLbl_", Do("screen"));

        Do("click SCControlLayer.MultiPackPressed", "click SCMultiPackPopUp.purchaseButtonPressed");
        // The unpaid multiplier leaves the factor at 1; paying for it raises the factor to 2.
        Assert.Equal(1, (int)User()["multi_factor"]);
        Paid(new[] { "lbf_multiplier_01" }, "click SCMultiPackPopUp.purchaseButtonPressed");
        Assert.Equal(2, (int)User()["multi_factor"]);
    }

    [Fact]
    public void TheVipSubscriptionRewardIsClaimedOnceItIsPaid()
    {
        Ready(level: 10);
        Do("click SCControlLayer.VipButtonPressed", "click SubscriptionOfferHandler.onVipButtonPressed", "wait 0.5");
        Do("click SubscriptionOfferHandler.PurchaseSubOffer");
        // Unpaid, the offer still shows its become-VIP banner.
        Assert.Contains("BECOME_VIP_TAG: Become a VIP", Do("screen"));

        Paid(new[] { "com.bag.farmvillegss.dailyitems" }, "click SubscriptionOfferHandler.PurchaseSubOffer", "wait 0.5");
        Assert.DoesNotContain("BECOME_VIP_TAG", Do("screen"));
        Do("click SubscriptionOfferHandler.ClaimButtonReward", "wait 2.5");
        JsonData user = User();
        // The claim adds 500 coins and 20 gems: 500 becomes 1000 and 50 becomes 70.
        Assert.Equal(1000, (int)user["coins"]);
        Assert.Equal(70, (int)user["bucks"]);
    }

    [Fact]
    public void ACustomOfferFromTheOfferListPaysWhatItLists()
    {
        Ready();
        Do("click SCControlLayer.newsPanelBtnClicked");
        string screen = Do("screen");
        Assert.Contains("descLabel_: 50 gems and 500 coins at half price.", screen);
        Assert.Contains("priceLabel_: 1.99", screen);

        Do("click SCCustomOfferCell[1].buyButtonPressed");
        // Unpaid, coins stay at 500.
        Assert.Equal(500, (int)User()["coins"]);

        Paid(new[] { "farm.gemoffer1" }, "click SCCustomOfferCell.buyButtonPressed", "wait 0.5");
        JsonData user = User();
        // Paid, the offer adds the 500 coins and 50 gems its text lists, and its popup closes.
        Assert.Equal(1000, (int)user["coins"]);
        Assert.Equal(100, (int)user["bucks"]);
        Assert.DoesNotContain("SCCustomOfferLayer/PopupGUI", Do("screen"));
    }

    [Fact]
    public void TheMegaSaleIsMadeFromTheConfigAndItsOfferCanBeTapped()
    {
        Ready();
        // The sale is already in the save after start, with the configured bundle, type and gems.
        JsonData sale = LastSave()["mega_sale_pack"];
        Assert.Equal("farm.megasale", (string)sale["bundle_id"]);
        Assert.Equal(2, (int)sale["offer_type"]);
        Assert.Equal(100, (int)sale["gems"]);

        // A type-2 offer from the offer list opens the mega sale, which needs that sale loaded.
        Do("click SCControlLayer.newsPanelBtnClicked");
        Assert.Contains("descLabel_: The mega sale: 100 gems and 1000 coins.", Do("screen"));
        Do("click SCCustomOfferCell[2].buyButtonPressed", "wait 0.5");
        // The tap must be handled without failing; unpaid, it leaves coins at 500.
        Assert.Equal(500, (int)User()["coins"]);
    }

    [Fact]
    public void AMegaSaleInTheSaveIsLoadedNotMadeAnew()
    {
        // Writes a save that already holds a sale with its own start time and gems, then starts
        // the farm from that file.
        JsonData save = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Server/recovery/FARM2024.txt")));
        save["data"]["mega_sale_pack"] = JsonMapper.ToObject("{\"offer_starts\":1000,\"gems\":7,\"coins\":8,\"price\":1.5,\"offer_type\":2,\"bundle_id\":\"farm.megasale\",\"offer_duration\":60}");
        Directory.CreateDirectory(SaveDir);
        File.WriteAllText(Path.Combine(SaveDir, "SampleGameState.txt"), save.ToJson());
        StartFarm(readySave: false);
        AnswerStartNotes();
        Do("click SCControlLayer.newsPanelBtnClicked", "click SCCustomOfferCell[2].buyButtonPressed", "wait 1.1");
        JsonData sale = LastSave()["mega_sale_pack"];
        // The stored start of 1000 and the 7 gems survive; a sale made from the configuration
        // would carry 100 gems.
        Assert.Equal(1000L, (long)sale["offer_starts"]);
        Assert.Equal(7, (int)sale["gems"]);
    }

    [Fact]
    public void TicketsCostGemsAndWithoutThemTheShortfallIsShown()
    {
        Ready();
        Do("click SCControlLayer.TicketButtonPressed");
        Assert.Contains("ticket4Price_: 6", Do("screen"));
        // Eight ticket-4 buys at 6 gems each spend 48 of the 50 gems, leaving 2, and raise the
        // count from 3 to 11.
        for (int i = 0; i < 8; i++)
        {
            Do("click SCTicketPopup.buyTicket4Pressed");
        }
        Assert.Contains("ticket4Count_: 11", Do("screen"));

        // Ticket 1 costs more than the 2 gems left, so the shortfall popup opens and nothing
        // changes: 2 gems, 11 of ticket 4 and 3 of ticket 1.
        Do("click SCTicketPopup.buyTicket1Pressed");
        Assert.Contains("titleLabel: Not enough gems.", Do("screen"));
        JsonData user = User();
        Assert.Equal(2, (int)user["bucks"]);
        Assert.Equal(11, (int)user["tickets"]["2_11_4"]);
        Assert.Equal(3, (int)user["tickets"]["2_11_1"]);
    }

    [Fact]
    public void RewardedVideosPayTheRewardTheyName()
    {
        Ready();
        // The board asks for a video every five seconds.
        Do("wait 5", "click SCInAppPopUp.Coins_InappsClicked", "click SCInAppPopUp.showOfferWallPressed", "wait 0.5");
        Assert.Contains("MessageText: You got 50 coins!", Do("screen"));
        // After the coins video, the tap at 55 20 starts a second video that pays 2 gems, so the
        // totals become 550 coins and 52 gems.
        Do("click MessageBox.RemovePopup", "click SCInAppPopUp.closeButtonPressed", "wait 1.1", "tap 55 20", "wait 0.5");
        Assert.Contains("MessageText: You got 2 gems!", Do("screen"));
        JsonData user = User();
        Assert.Equal(550, (int)user["coins"]);
        Assert.Equal(52, (int)user["bucks"]);
    }

    [Fact]
    public void OnTheTitleRemoveAdsIsDeclinedRestoreFindsOnlyWhatIsPaidAndConsentIsKept()
    {
        // Starts only the title screen, without entering the farm.
        Directory.CreateDirectory(SaveDir);
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.RemoveAdsButtonAction", "click LoadingHandler.clickOnRestore");
        // Unpaid, remove-ads is declined and Ads stays 0, but the restore press is still recorded.
        Assert.Equal(0, PlayerPrefs.GetInt("Ads", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("RestoreButtonPressed", 0));
        Paid(new[] { "com.bag.farmvillegss.removeads" }, "click LoadingHandler.clickOnRestore");
        Assert.Equal(1, PlayerPrefs.GetInt("Ads", 0));

        Do("click ConsentDialogueScript.NoPressed");
        // Each consent answer overwrites IsAgreeToPolicy, so the later Yes replaces the No.
        Assert.Equal("No", PlayerPrefs.GetString("IsAgreeToPolicy", ""));
        Do("click ConsentDialogueScript.YesPressedConfirmDialogue");
        Assert.Equal("Yes", PlayerPrefs.GetString("IsAgreeToPolicy", ""));

        Do("click LoadingHandler.PlayGameButtonAction", "wait 1.5");
        AnswerStartNotes();
        // The same choice is offered again from the settings' privacy link: a No goes through two
        // dialogs, a Yes through one.
        Do("click SCSettingLayer.PrivacyPolicy", "click UserConsentDialog1.NoPressed", "click UserConsentDialog2.NoPressed");
        Assert.Equal("No", PlayerPrefs.GetString("IsAgreeToPolicy", ""));
        Do("wait 0.6", "click SCSettingLayer.PrivacyPolicy", "click UserConsentDialog1.YesPressed");
        Assert.Equal("Yes", PlayerPrefs.GetString("IsAgreeToPolicy", ""));
    }
}
