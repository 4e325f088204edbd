/*
 * Tests the roadside peddler's regular and special orders and the walk-in visitors' requests
 * against coins, gems, stock and the save. Visitor rewrites the save's visitor list before Play so
 * that one known visitor with client id "1" arrives; FirstVisitor finds him again by that id, and
 * AwaitFirstVisitor waits until his sprite stands idle so a tap reaches him. Order reads the
 * peddler's current model fresh each time, so it follows rotations and restarts. Coins start at
 * 500, as the asserts on sales show.
 */
using System;
using System.IO;
using LitJson;
using Xunit;

// The roadside peddler stands at 66,28; visitors stand where the game sends them.
public class VisitorTests : FarmEdgeTest
{
    /// <summary>
    /// Tap command aimed at the peddler's stand.
    /// </summary>
    private const string Peddler = "tap 66 28";

    private static SCPeddlerModel Order()
    {
        return SCPeddlerManager.getInstance().getPeddlerModel();
    }

    /// <summary>
    /// Reloads the game from the same save directory and clears the start-up notes, so the next
    /// command reaches the farm.
    /// </summary>
    private void Restart()
    {
        Do("quit");
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 0.5");
        AnswerStartNotes();
    }

    // A visitor who comes a second after the game starts, asking for eggs.
    private static void Visitor(JsonData data, int eggs, int coins, sc_kNPCVisitorsOrderType status)
    {
        // The arrival is one second past the current server time.
        long arrival = ServerTime + 1;
        // Replaces the whole visitor list with one visitor, client id "1", who asks for item
        // 3_4_2; the status enum is written as its int value.
        data["npc_visitors"] = JsonMapper.ToObject("[{\"cid\":\"1\",\"meta_id\":\"2_8_1\",\"pos_x\":38,\"pos_y\":27,\"item_meta_id\":\"3_4_2\",\"coins\":" + coins + ",\"quantity\":" + eggs + ",\"status\":" + (int)status + ",\"arrival_time\":" + arrival + "}]");
    }

    /// <summary>
    /// The scan matches the client id that Visitor writes, and returns null once no visitor has it.
    /// </summary>
    private static SCNpcVisitorModel FirstVisitor()
    {
        ELArray visitors = SCGameState.sharedGameState().getNPCVisitorManager().getNPCVisitors();
        for (int i = 0; i < visitors.count(); i++)
        {
            SCNpcVisitorModel visitor = (SCNpcVisitorModel)visitors.getValueAtIndex(i);
            if (visitor.getClientId() == "1")
            {
                return visitor;
            }
        }
        return null;
    }

    // Waits (at most ten seconds) until the first visitor stands idle at his spot.
    private void AwaitFirstVisitor()
    {
        // 20 rounds of 0.5 s make the ten seconds. On a timeout the loop just returns, so callers
        // go on whether or not he is idle.
        for (int i = 0; i < 20; i++)
        {
            foreach (SCNpcVisitorUI ui in UnityEngine.Object.FindObjectsOfType<SCNpcVisitorUI>())
            {
                // The sprite is matched to the model by reference, so it must be the same model
                // object the manager holds.
                if (ui.modelObject_ == FirstVisitor() && ui.getNpcVisitorState() == sc_kNPCVisitorsState.sc_kNPCVisitorsStateIdle)
                {
                    return;
                }
            }
            Do("wait 0.5");
        }
    }

    private string TapFirstVisitor()
    {
        AwaitFirstVisitor();
        // The tap goes to the visitor's current grid location, read after he has settled.
        GridPoint at = FirstVisitor().getLocation();
        return Do("tap " + at.x + " " + at.y, "wait 0.3", "screen");
    }

    [Fact]
    public void PeddlerSellsHisOfferForCoinsAndHisNextOrderOutlastsARestart()
    {
        Play();
        string item = Order().getItemId();
        int quantity = Order().getQuantity();
        int price = Order().getPrice();
        // The offer price is the item's highest sell price times the quantity.
        Assert.Equal(((SCVGStorageOperationProduct)VGObject.getObjectForKey(item)).getMaxSellPrice() * quantity, price);
        string popup = Do(Peddler, "wait 0.3", "screen");
        Assert.Contains("pricelbl_: " + price, popup);
        Assert.Contains("quantitylbl_: " + quantity, popup);
        int stored = Stored(item);
        Do("click SCPeddlerPopUp.buyButtonPressed", "wait 0.3");
        Assert.Equal(500 - price, User().getCoins());
        Assert.Equal(stored + quantity, Stored(item));

        // The save is read before the restart; by then the bought item is recorded as the last
        // one, and a different item is the next order.
        JsonData peddler = Saved()["peddler"];
        Assert.Equal(item, (string)peddler["last_item"]);
        Assert.NotEqual(item, (string)peddler["item_meta_id"]);
        Restart();
        Assert.Equal((string)peddler["item_meta_id"], Order().getItemId());
        // After the restart the price label shows the coins stored in the save.
        Assert.Contains("pricelbl_: " + (int)peddler["coins"], Do(Peddler, "wait 0.3", "screen"));
    }

    [Fact]
    public void PeddlersSpecialOrderIsFreeOnceThenCostsGemsAndHeBringsTheChosenItem()
    {
        Play();
        Assert.Contains("freeTextLable_: Free", Do(Peddler, "wait 0.3", "click SCPeddlerPopUp.specialOrderButtonPressed", "wait 0.3", "screen"));
        Do("click SCPeddlerSpecialOrderPopUp.siloTabPressed", "click SCPeddlerSpecialOrderCell.leftItemPressed",
            "click SCPeddlerSpecialOrderPopUp.purchaseButtonPressed", "click SCPeddlerSpecialOrderPopUp.removePopUp", "wait 0.3");
        // The first special order is free, so the gems stay at 50.
        Assert.Equal(50, User().getBucks());
        Assert.True(Order().getIsSpecialOrder());
        Assert.Equal("3_2_1", Order().getItemId());
        int quantity = Order().getQuantity();

        // He runs off for it and comes back with it (some 17 s).
        for (int i = 0; i < 25 && (SCPeddlerManager.getInstance().getPeddler().getIsPeddlerGoing() || SCPeddlerManager.getInstance().getPeddler().getNpcVisitorState() != sc_kNPCVisitorsState.sc_kNPCVisitorsStateIdle); i++)
        {
            Do("wait 1");
        }
        string popup = Do(Peddler, "wait 0.3", "screen");
        Assert.Contains("dialoglbl_: Only for you!", popup);
        Assert.Contains("quantitylbl_: " + quantity, popup);
        Do("click SCPeddlerPopUp.buyButtonPressed", "wait 0.3");
        // The 10 wheat already stored plus the delivered quantity.
        Assert.Equal(10 + quantity, Stored("3_2_1"));

        Assert.DoesNotContain("freeTextLable_", Do(Peddler, "wait 0.3", "click SCPeddlerPopUp.specialOrderButtonPressed", "wait 0.3", "screen"));
        Do("click SCPeddlerSpecialOrderPopUp.siloTabPressed", "click SCPeddlerSpecialOrderCell.leftItemPressed", "click SCPeddlerSpecialOrderPopUp.purchaseButtonPressed");
        // The second special order costs 2 gems, taking them from 50 to 48.
        Assert.Equal(48, User().getBucks());
    }

    [Fact]
    public void PeddlerSellsNothingWithoutTheCoinsAndTwoNoesSendHimOff()
    {
        Play(data => data["user"]["coins"] = 0);
        string item = Order().getItemId();
        int stored = Stored(item);
        Do(Peddler, "wait 0.3");
        // The coins shortcut is offered only when no popup shows; his does.
        string screen = Do("click SCPeddlerPopUp.buyButtonPressed", "wait 0.3", "screen");
        Assert.Contains("SCPeddlerPopUp/PopupGUI", screen);
        Assert.DoesNotContain("SCResourceNeedPopUpLayer/PopupGUI", screen);
        Assert.Equal(0, User().getCoins());
        Assert.Equal(stored, Stored(item));
        Assert.Equal(item, Order().getItemId());

        // The first no keeps the same offer and shows a new line; the second closes the popup and
        // rotates the order, so the old item becomes the last one.
        Assert.Contains("dialoglbl_: A fine deal!", Do("click SCPeddlerPopUp.noButtonPressed", "screen"));
        Assert.Equal(item, Order().getItemId());
        Assert.DoesNotContain("SCPeddlerPopUp", Do("click SCPeddlerPopUp.noButtonPressed", "wait 0.3", "screen"));
        Assert.Equal(item, Order().getLastItem());
        Assert.NotEqual(item, Order().getItemId());
    }

    [Fact]
    public void VisitorWalksInAndBuysTheGoodsHeAsksFor()
    {
        // He asks for 2 eggs at 12 coins, while 3 are stored.
        Play(data => Visitor(data, 2, 12, sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeSuccess));
        string layer = TapFirstVisitor();
        Assert.Contains("quantitylbl_: 2", layer);
        Assert.Contains("pricelbl_: 12", layer);
        Assert.Contains("statuslbl_: You have 3", layer);
        Do("click SCVisitorLayer.yesButtonPressed", "wait 0.3");
        // Eggs fall from 3 to 1 and coins rise from 500 to 512.
        Assert.Equal(1, Stored("3_4_2"));
        Assert.Equal(512, User().getCoins());
        Assert.Equal(7, User().getExperience());
        // He leaves; the one who takes his place asks for nothing until he comes.
        Assert.Equal("", FirstVisitor().getItemId());
    }

    [Fact]
    public void DeclinedVisitorLeavesAndTheNextComesWithAnOrderOfTheLevelsDemands()
    {
        Play(data => Visitor(data, 2, 12, sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeSuccess));
        TapFirstVisitor();
        Do("click SCVisitorLayer.noButtonPressed", "wait 0.3");
        Assert.Equal(3, Stored("3_4_2"));
        Assert.Equal(500, User().getCoins());
        // Declining leaves stock and coins untouched and clears his order just as a sale does.
        Assert.Equal("", FirstVisitor().getItemId());

        AwaitFirstVisitor();
        SCNpcVisitorModel next = FirstVisitor();
        // Reads the "4" entry of the visitor demand table, whose keys are the item ids a new
        // visitor may ask for.
        JsonData demands = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/2/4/8/2/NPC_1_50.json")))["4"];
        Assert.True(demands.Keys.Contains(next.getItemId()), next.getItemId());
        double price = ((SCVGStorageOperationProduct)VGObject.getObjectForKey(next.getItemId())).getMaxSellPrice() * ((SCVGNpcVisitor)next.getVGObject()).getCoinMultiplier();
        // The reward is (int)(max sell price × coin multiplier × quantity), so any fraction is
        // dropped.
        Assert.Equal((int)(price * next.getQuantity()), next.getcoinRewarded());
        Assert.Contains("quantitylbl_: " + next.getQuantity(), TapFirstVisitor());
    }

    [Fact]
    public void AcceptingWithoutTheGoodsAsksForTheMissingOnes()
    {
        // He asks for 5 eggs while 3 are stored, so 2 are missing, as the cell shows.
        Play(data => Visitor(data, 5, 30, sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeFailed));
        TapFirstVisitor();
        string screen = Do("click SCVisitorLayer.yesButtonPressed", "wait 0.3", "screen");
        Assert.Contains("SCResourceNeededCell(Clone)/item1_countLabel: x 2", screen);
        Assert.DoesNotContain("SCVisitorLayer/PopupGUI", screen);
        Assert.Equal(3, Stored("3_4_2"));
        Assert.Equal(500, User().getCoins());
        // Without the goods nothing changes hands, and he keeps asking for the same item.
        Assert.Equal("3_4_2", FirstVisitor().getItemId());
    }
}
