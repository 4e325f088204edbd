using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// The level-4 farm (changed by edit first, when given) with the start's popups closed as a player
// closes them; what the makers' and storages' tests look at.
public abstract class FarmJobTest : GameTest
{
    // Taps that land on the feed mill, the bakery, the barn and the silo of the ready farm.
    protected const string FeedMill = "33 13", Bakery = "39 15", Barn = "23 13", Silo = "28 14";

    protected static SCUser User => SCGameState.sharedGameState().getUser();

    // A palette cell taken by the finger and dropped on the farm at the tap point.
    protected string DropOn(string cell, string at)
    {
        WaitForCamera();
        return Do("pointer down " + cell, "pointer drag " + cell + " " + at, "pointer up " + cell + " " + at);
    }
}

public class MakerTests : FarmJobTest
{
    private static SCUIMaker Maker(string key) => UnityEngine.Object.FindObjectsOfType<SCUIMaker>().First(m => m.getMakerModel().getStoreKey() == key);
    private static int Queued(SCUIMaker m) => m.getMakerOperations()?.count() ?? 0;
    private static int Ready(SCUIMaker m) => m.getMakerOutPuts()?.count() ?? 0;

    // The bakery as the shop leaves it: placed at that time of the game's clock, building for 10 s.
    private static void Building(JsonData data, long placedAt)
    {
        foreach (JsonData maker in data["grid_objs"]["makers"])
        {
            if ((string)maker["meta_id"] == "1_6_1")
            {
                maker["created_at"] = placedAt;
                maker["state"] = 1;
            }
        }
    }

    [Fact]
    public void ABakeryBoughtInTheShopBuildsAndGemsFinishIt()
    {
        // The farm before its bakery was bought.
        Play(d =>
        {
            JsonData makers = new JsonData();
            makers.SetJsonType(JsonType.Array);
            foreach (JsonData maker in d["grid_objs"]["makers"])
            {
                if ((string)maker["meta_id"] != "1_6_1")
                {
                    makers.Add(maker);
                }
            }
            d["grid_objs"]["makers"] = makers;
        });
        Do("click SCControlLayer.shopClicked", "click SCShopScene.makerTabPressed");
        Assert.Contains("itemCountLabel: 0/1", Do("screen"));
        // The bakery, the first cell, stands two tiles up and left of where the finger lets go.
        Do("pointer down ShopCellItemSelect[0]", "pointer drag ShopCellItemSelect[0] 42 18", "pointer up ShopCellItemSelect[0] 42 18", "wait 0.3");
        Assert.Equal(480, User.getCoins());
        SCUIMaker bakery = Maker("1_6_1");
        Assert.Equal((int)SCMaker.kSCMakerState.kSCMakerStateUnderConstruction, bakery.getState());

        Do("tap " + Bakery);
        WaitForCamera();
        Assert.Contains("speedUpButtonTextLabel: Finish now", Do("screen"));
        Do("click SCAttributeWindow.speedUpButtonPressed");
        Assert.Equal(49, User.getBucks());
        Assert.Equal((int)SCMaker.kSCMakerState.kSCMakerStatePreConstruction1, bakery.getState());
        Do("tap " + Bakery);
        Assert.True(bakery.isConstructionComplete());
        Do("tap " + Bakery);
        Assert.Contains("makerNameLabel: Bakery", Do("screen"));
    }

    [Fact]
    public void AMakerWhoseBuildTimeRanOutAfterLoadingIsFinishedByTaps()
    {
        // Placed 3 s before the farm loads, the bakery's 10 s run out while the farm is open.
        Play(d => Building(d, ServerTime - 3));
        SCUIMaker bakery = Maker("1_6_1");
        WaitFor(() => SCUtil.getRemainingTime(bakery.getCreationTime(), bakery.getConstructionTime()) <= 0, 7);
        Do("tap " + Bakery, "wait 0.2");
        WaitForCamera();
        Assert.Equal((int)SCMaker.kSCMakerState.kSCMakerStatePreConstruction1, bakery.getState());
        Do("tap " + Bakery);
        Assert.True(bakery.isConstructionComplete());
    }

    [Fact]
    public void TwoProductsQueuedAtTheFeedMillAreMadeInTurnAndCollectedIntoTheBarn()
    {
        Play();
        SCUIMaker mill = Maker("1_6_2");
        Do("tap " + FeedMill);
        Assert.Contains("makerNameLabel: Feed mill", Do("screen"));
        // Chicken feed takes a wheat and a corn, cow feed two corn.
        DropOn("Cell3", FeedMill);
        DropOn("Cell6", FeedMill);
        Assert.Equal(2, Queued(mill) + Ready(mill));
        Assert.Equal(9, Stored("3_2_1"));
        Assert.Equal(3, Stored("3_2_2"));

        // Chicken feed, queued first, is made first (3 s); cow feed then takes 4 s.
        WaitFor(() => Ready(mill) == 1, 3);
        Assert.Equal(1, Queued(mill));
        Do("tap " + FeedMill);
        Assert.Equal(6 + 3, Stored("3_1_1"));
        Assert.Equal(0, Ready(mill));
        Assert.Equal(6, User.getExperience());

        WaitFor(() => Ready(mill) == 1, 4);
        Do("tap " + FeedMill);
        Assert.Equal(3 + 3, Stored("3_1_2"));
        Assert.Equal(0, Queued(mill) + Ready(mill));
        Assert.Equal(7, User.getExperience());

        Do("quit");
        JsonData barn = LastSave()["barn_items"];
        Assert.Contains(barn.Cast<JsonData>(), i => (string)i["meta_id"] == "3_1_2" && (int)i["count"] == 6);
    }

    [Fact]
    public void AnInputTheStorageLacksOpensResourceNeededAndBuyingItQueuesTheProduct()
    {
        Play(d => SetStored(d, "barn_items", "3_4_2", 0));
        SCUIMaker bakery = Maker("1_6_1");
        Do("tap " + Bakery);
        // Corn bread needs two corn and an egg.
        DropOn("Cell6", Bakery);
        string screen = Do("screen");
        Assert.Contains("SCResourceNeedPopUpLayer/PopupGUI/buttonTextLbl_: Buy and start", screen);
        Assert.Contains("priceLabel1: 1", screen);
        Assert.Equal(0, Queued(bakery));
        Assert.Equal(6, Stored("3_2_2"));

        Do("click SCResourceNeedPopUpLayer.purchaseButtonPressed", "wait 0.3");
        Assert.Equal(1, Queued(bakery));
        Assert.Equal(49, User.getBucks());
        Assert.Equal(4, Stored("3_2_2"));
        Assert.Equal(0, Stored("3_4_2"));
    }

    [Fact]
    public void AFullQueueRefusesUntilASlotIsBoughtWithGems()
    {
        Play();
        SCUIMaker bakery = Maker("1_6_1");
        Do("tap " + Bakery);
        DropOn("Cell3", Bakery);
        DropOn("Cell3", Bakery);
        DropOn("Cell3", Bakery);
        Assert.Contains("statusLabel: The production queue is full.", Do("screen"));
        Assert.Equal(2, Queued(bakery));
        Assert.Equal(10 - 6, Stored("3_2_1"));

        Assert.Contains("outputSlotBuyPriceLabel: 2", Do("screen"));
        Do("click SCAttributeWindow.outputSlotBuyPressed");
        Assert.Equal(3, bakery.getAvailableSlots());
        Assert.Equal(48, User.getBucks());
        DropOn("Cell6", Bakery);
        Assert.Equal(3, Queued(bakery));
    }

    [Fact]
    public void ABoostHalvesTheTimeOfWhatIsQueuedWhileItLasts()
    {
        Play();
        SCUIMaker bakery = Maker("1_6_1");
        Do("tap " + Bakery, "click SCAttributeWindow.boostUpButtonPressed");
        Assert.Equal(48, User.getBucks());
        Assert.Contains("boostUpLabel: Boosting", Do("screen"));
        // A maker already boosting takes no second boost.
        Do("click SCAttributeWindow.boostUpButtonPressed");
        Assert.Equal(48, User.getBucks());

        // Corn bread takes 5 seconds, boosted by 2 it takes 2.
        DropOn("Cell6", Bakery);
        WaitFor(() => Ready(bakery) == 1, 2.5f);
        Assert.Equal(1, Ready(bakery));
    }

    [Fact]
    public void AnOutputThatTheFullBarnCannotTakeStaysInTheMakerWithoutXp()
    {
        // The barn holds 36 of 50: with 12 more chicken feed it has one place left.
        Play(d => SetStored(d, "barn_items", "3_1_1", 18));
        SCUIMaker mill = Maker("1_6_2");
        Do("tap " + FeedMill);
        DropOn("Cell3", FeedMill);
        Do("wait 3", "tap " + FeedMill);
        Assert.Contains("statusLabel: Barn is full!", Do("screen"));
        Assert.Equal(1, Ready(mill));
        Assert.Equal(18, Stored("3_1_1"));
        Assert.Equal(5, User.getExperience());
    }
}
