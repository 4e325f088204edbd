/*
 * Exercises the barn and silo popups: the item list, selling, upgrading with stored or gem-bought
 * parts, the storage-full popup and the last-level case. Each test calls Play, optionally with an
 * edit of the save data, taps a storage by its grid command and then checks the screen dump,
 * Stored counts, the user's coins and gems, and the save written at quit. UpgradeConfirm reaches
 * the open upgrade popup through its static instance, so it may only be read while that popup is
 * showing.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine.UI;
using Xunit;

public class StorageTests : FarmJobTest
{
    /// <summary>
    /// Looked up anew on every access, so it always reflects the current upgrade popup and never a
    /// closed one.
    /// </summary>
    private static Button UpgradeConfirm => SCStorageUpgradePopUp.instance.PopupGUI.transform.Find("confirmButton").GetComponent<Button>();

    [Fact]
    public void TheBarnListsItsItemsSellsSomeForCoinsAndUpgradesWithItsItems()
    {
        Play();
        Do("tap " + Barn, "wait 0.6");
        string screen = Do("screen");
        Assert.Contains("SCStoragePopUp/PopupGUI/titleLabel: Barn", screen);
        // Together with the label below, this reads 36 used out of a capacity of 50.
        Assert.Contains("statusLeftLabel: 36", screen);
        Assert.Contains("statusLabel: /50", screen);
        Assert.Contains("Cell 0/item1_countLabel: 6", screen);

        // Chicken feed, the first item: the sale offers half the stock at 3 coins each.
        Do("click SCStorageCell.cellIconTouched 0", "click SCStorageCell.cellclicked");
        screen = Do("screen");
        Assert.Contains("lblTitle_: Chicken feed", screen);
        Assert.Contains("lblQuantity_: x3", screen);
        // Three of the six at 3 coins each come to 9.
        Assert.Contains("lblPrice_: 9", screen);
        Do("click SCItemSaleLayer.confirmSalePressed", "wait 0.3");
        // After the sale, stock falls from 6 to 3, coins rise from 500 to 509, and the used
        // capacity drops from 36 to 33.
        Assert.Equal(3, Stored("3_1_1"));
        Assert.Equal(509, User.getCoins());
        Assert.Contains("statusLeftLabel: 33", Do("screen"));

        // Level 2 takes a bolt, a plank and a duct tape and holds 75.
        Do("click SCStoragePopUp.upgradeButtonPressed", "wait 0.3");
        screen = Do("screen");
        Assert.Contains("titleLabel_: Upgrade barn", screen);
        Assert.Contains("upgradeVal: 75", screen);
        Assert.True(UpgradeConfirm.interactable);
        Do("click SCStorageUpgradePopUp.confirmButtonPressed", "wait 0.3");
        screen = Do("screen");
        Assert.Contains("descLabel: Barn upgraded!", screen);
        Assert.Contains("SCUpgradeStorageConfirm/PopupGUI/upgradeVal: 75", screen);
        // Exactly one of each of the three upgrade parts is left in store after the upgrade.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Stored("3_5_3"), Stored("3_5_4"), Stored("3_5_5") });
        Do("click SCUpgradeStorageConfirm.okButtonPressed", "wait 0.3");
        Assert.Contains("SCStoragePopUp/PopupGUI/statusLabel: /75", Do("screen"));

        Do("quit");
        // LastSave reads the save written by the quit, so capacity, stage and coins are checked as
        // they persist.
        JsonData barn = LastSave()["grid_objs"]["barn"];
        Assert.Equal(75, (int)barn["capacity"]);
        Assert.Equal(2, (int)barn["curr_stage"]);
        Assert.Equal(509, (int)LastSave()["user"]["coins"]);
    }

    [Fact]
    public void MissingUpgradeItemsAreBoughtWithGemsWhileTheGemsLast()
    {
        // The silo's level 2 takes a nail, a screw and a wood panel, 2 gems each; none is stored.
        Play(d => d["user"]["bucks"] = 5);
        Do("tap " + Silo, "wait 0.6", "click SCStoragePopUp.upgradeButtonPressed", "wait 0.3");
        string screen = Do("screen");
        Assert.Contains("titleLabel_: Upgrade silo", screen);
        Assert.Contains("pricelbl1_: 2", screen);
        Assert.False(UpgradeConfirm.interactable);

        Do("click SCStorageUpgradePopUp.increasePriceButton1pressed", "click SCStorageUpgradePopUp.increasePriceButton2pressed");
        Assert.Equal(1, User.getBucks());
        Do("click SCStorageUpgradePopUp.increasePriceButton3pressed");
        Assert.Equal(1, User.getBucks());
        // The third part is not added, so the confirm button stays off and the not-enough-currency
        // popup shows instead.
        Assert.Equal(0, Stored("3_5_8"));
        Assert.False(UpgradeConfirm.interactable);
        Assert.Contains("SCNotEnoughCurrencyPopUp/PopupGUI", Do("screen"));
    }

    [Fact]
    public void WithTheGemsForEveryItemTheSiloUpgradesAndUsesThem()
    {
        Play();
        Do("tap " + Silo, "wait 0.6", "click SCStoragePopUp.upgradeButtonPressed", "wait 0.3");
        Do("click SCStorageUpgradePopUp.increasePriceButton1pressed", "click SCStorageUpgradePopUp.increasePriceButton2pressed", "click SCStorageUpgradePopUp.increasePriceButton3pressed");
        // The three parts at 2 gems each cost 6 gems in all.
        Assert.Equal(44, User.getBucks());
        Assert.True(UpgradeConfirm.interactable);
        Do("click SCStorageUpgradePopUp.confirmButtonPressed", "wait 0.3");
        Assert.Contains("descLabel: Silo upgraded!", Do("screen"));
        Assert.Equal(75, SCStorageController.sharedSCStorageController().getCurrentStorageCapacityByType(kGStorageType.kStorageSilo, false));
        // The bought parts are spent by the upgrade, not left in the silo.
        Assert.Equal(0, Stored("3_5_6") + Stored("3_5_7") + Stored("3_5_8"));
    }

    [Fact]
    public void AHarvestPastTheSilosCapacityOpensTheStorageFullPopup()
    {
        // The silo holds 48 of 50 and every patch is ready; a wheat patch yields 2.
        long now = ServerTime;
        Play(d =>
        {
            // Storing 40 wheat brings the silo to 48 used, together with the items already in it.
            SetStored(d, "silo_items", "3_2_1", 40);
            foreach (JsonData patch in d["grid_objs"]["patches"])
            {
                // Starting every patch 1000 before now makes every crop count as grown.
                patch["started_at"] = now - 1000;
            }
        });
        Do("tap 20 22", "wait 0.3");
        WaitForCamera();
        // The tap near the fields brings up the harvest tool Cell3, which is then dragged across
        // two wheat fields and released.
        Do("pointer down Cell3", "pointer drag Cell3 20 22", "pointer drag Cell3 22 22", "pointer up Cell3 22 22", "wait 0.5");
        string screen = Do("screen");
        Assert.Contains("storageTitleLbl_: Silo full", screen);
        // The first field adds 2 wheat (40 + 2 = 42), which fills the silo to 50, so the second
        // field is not harvested and the full popup opens.
        Assert.Equal(42, Stored("3_2_1"));
        Assert.Equal(50, SCStorageController.sharedSCStorageController().getConsumedStorageCapacity(SCStorageController.sharedSCStorageController().getStorageUIObject(kGStorageType.kStorageSilo)));

        // The tick sends the player on to the silo's upgrade popup.
        Do("click SCStorageFullPopUpLayer.tickButtonPressed", "wait 0.3");
        Assert.Contains("titleLabel_: Upgrade silo", Do("screen"));
    }

    [Fact]
    public void AStorageAtItsLastLevelOffersNoUpgradeAndTheNextOneStillDoes()
    {
        // At stage 4 with a capacity of 125, the barn has no further level.
        Play(d => { d["grid_objs"]["barn"]["curr_stage"] = 4; d["grid_objs"]["barn"]["capacity"] = 125; });
        Assert.Contains("noUpgradeLabel", Do("tap " + Barn, "wait 0.6", "screen"));
        // The wait lets the popup close, so the next tap reaches the silo.
        Do("click SCStoragePopUp.closeButtonPressed", "wait 1");
        string screen = Do("tap " + Silo, "wait 0.6", "screen");
        Assert.DoesNotContain("noUpgradeLabel", screen);
        Assert.Contains("SCStoragePopUp/PopupGUI/upgradeLabel: Upgrade", screen);
    }

    [Fact]
    public void SellingTheLastOfACropThatNothingGrowsAsksFirst()
    {
        Play();
        // Carrots, the silo's third item: two stored, none growing.
        Do("tap " + Silo, "wait 0.6", "click SCStorageCell.cellIconTouched 2", "click SCStorageCell.cellclicked");
        // The sale starts at one item, half of the two stored.
        Assert.Contains("lblQuantity_: x1", Do("screen"));
        Do("click SCItemSaleLayer.increaseItemCountPressed");
        Assert.Contains("lblQuantity_: x2", Do("screen"));
        // With the whole stock chosen, a press on the greyed plus button adds nothing.
        SCItemSaleLayer sale = UnityEngine.Object.FindObjectOfType<SCItemSaleLayer>();
        // The greyed button is pressed by calling menuTouchBegan directly, and the quantity must
        // stay at two.
        sale.menuTouchBegan(sale.PopupGUI.transform.Find("btnIncreaseCount_").GetComponent<Button>());
        Assert.Contains("lblQuantity_: x2", Do("screen"));
        Do("click SCItemSaleLayer.confirmSalePressed", "wait 0.3");
        // Selling the whole stock of a crop that nothing grows shows a warning first and sells
        // nothing, so stock and coins stay unchanged.
        Assert.Contains("SCUseLastCrop/PopupGUI/titleLabel: Warning", Do("screen"));
        Assert.Equal(2, Stored("3_2_3"));
        Assert.Equal(500, User.getCoins());
    }
}
