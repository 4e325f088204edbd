using System;
using System.IO;
using LitJson;
using Xunit;

// Train orders. The ready farm (level 4) has its station above the farm's top edge
// (tapped at 18,-14), waiting for a repair of 50 coins that takes 5 s; then the train comes in
// 16 s and stands at the station (tapped at 21,-11) with three cars of three orders each. A
// shipment pays 2 tickets; the next train comes 60 s later, or at once for gems.
public class TrainTests : GameTest
{
    private const string Station = "tap 18 -14";

    // The ready farm, its save changed first by edit; the start notes closed.
    private void StartFarmWith(Action<JsonData> edit)
    {
        Play(edit);
    }

    // 20 of each good: feed, bread and animal goods in the barn, crops and fruit in the silo.
    private static void Stock(JsonData data)
    {
        foreach (string key in new[] { "3_1_1", "3_1_2", "3_1_3", "3_1_4", "3_1_5", "3_4_1", "3_4_2", "3_2_1", "3_2_2", "3_2_3", "3_2_4", "3_3_1", "3_3_2" })
        {
            bool barn = key.StartsWith("3_1") || key.StartsWith("3_4");
            data[barn ? "barn_items" : "silo_items"].Add(JsonMapper.ToObject("{\"cid\":\"t" + key + "\",\"meta_id\":\"" + key + "\",\"storage_id\":\"" + (barn ? "3" : "2") + "\",\"count\":20}"));
        }
    }

    // The station repaired and its introduction seen; a train that arrived (or arrives) at
    // now + arrival with three cars: 2 wheat (6 coins, 2 XP), 1 chicken feed (4 coins, 1 XP) and 4
    // eggs (28 coins, 4 XP), of which the farm has 3.
    private void StartWithTrain(long arrival)
    {
        StartFarmWith(data =>
        {
            data["user"]["tutorial_completion_flag2"] = 0x7FFFF;
            data["train"] = JsonMapper.ToObject("{\"cid\":\"1\",\"arrived_at\":" + (ServerTime + arrival) + ",\"departed_at\":-1,\"help_used_count\":0,\"reward_train_points\":10,\"reward_vouchers\":2,\"reward_xps\":20,\"session_num\":1,\"train_repair_start_time\":0,\"train_repair_status\":6,\"train_cars_map\":{\"0\":{\"carColor\":1,\"carType\":3},\"1\":{\"carColor\":2,\"carType\":0},\"2\":{\"carColor\":3,\"carType\":4},\"3\":{\"carColor\":0,\"carType\":5}}}");
            string[] cars = { "\"meta_id\":\"3_2_1\",\"count\":2,\"reward_coins\":6,\"reward_xps\":2", "\"meta_id\":\"3_1_1\",\"count\":1,\"reward_coins\":4,\"reward_xps\":1", "\"meta_id\":\"3_4_2\",\"count\":4,\"reward_coins\":28,\"reward_xps\":4" };
            data["train_orders"] = new JsonData();
            data["train_orders"].SetJsonType(JsonType.Array);
            for (int i = 0; i < 9; i++)
            {
                data["train_orders"].Add(JsonMapper.ToObject("{\"cid\":\"" + i + "\"," + cars[i / 3] + ",\"reward_train_points\":1,\"session_num\":1,\"state\":0,\"user_id\":\"1001\",\"helper_id\":\"\",\"helper_name\":\"\",\"helper_facebook_id\":\"\"}"));
            }
        });
    }

    private static SCTrainOrderManager Trains() { return SCGameState.sharedGameState().getTrainOrdersManager(); }

    private static SCTrainOrderModel TrainOrder(int id) { return Trains().getTrainOrderForId(id.ToString()); }

    private static int Stock(string key) { return SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(key); }

    private static SCUser User() { return SCGameState.sharedGameState().getUser(); }

    private static int Tickets()
    {
        int tickets = 0;
        for (int i = 1; i <= 4; i++)
        {
            tickets += User().getTicketsCountForMetaId("2_11_" + i);
        }
        return tickets;
    }

    private string Fill(int id)
    {
        return Do("pointer down SCTrainOrderItemMenuCell[" + id + "]", "click SCTrainOrdersPopUp.orderFillButtonPressed", "wait 0.2", "screen");
    }

    [Fact]
    public void RepairedStationBringsATrainWhoseFilledCarsShipForRewards()
    {
        StartFarmWith(Stock);
        Assert.Contains("SCTrainRepairPopUp/PopupGUI/priceLabel: 50", Do(Station, "wait 0.5", "screen"));
        Do("click SCTrainRepairPopUp.repairButtonPressed", "wait 0.5");
        Assert.Equal(450, User().getCoins());
        Assert.Equal(kGTrainRepairModeType.kgTrainRepairing, Trains().getTrainRepairStatus());
        Do("wait 5", Station, "wait 0.5");
        Assert.Equal(kGTrainRepairModeType.kgTrainCalled, Trains().getTrainRepairStatus());
        Assert.Equal(9, Trains().getOrdersMap().count() * 3);

        Assert.Contains("SCTrainOrdersPopUp/PopupGUI/titleLabel_: Train orders", Do("wait 16", Station, "wait 0.5", "screen"));
        long coins = User().getCoins();
        int paid = 0;
        for (int id = 0; id < 9; id++)
        {
            SCTrainOrderModel order = TrainOrder(id);
            int stock = Stock(order.getMetaId());
            Fill(id);
            Assert.Equal(sc_kTrainOrderState.sc_kTrainOrderStateFilled, order.getOrderState());
            Assert.Equal(stock - order.getItemCount(), Stock(order.getMetaId()));
            paid += order.getRewardCoins();
        }
        Assert.Equal(coins + paid, User().getCoins());

        int tickets = Tickets(), level = User().getLevel();
        long xp = User().getExperience(), shippedAt = ServerTime;
        Do("click SCTrainOrdersPopUp.shipButtonPressed", "wait 0.5");
        Assert.Equal(tickets + 2, Tickets());
        Assert.True(User().getLevel() > level || User().getExperience() > xp);
        Assert.True(Trains().isTrainMoving());
        Assert.Equal(2, Trains().getTrainObject().getTrainSessionNum());
        Assert.Equal(sc_kTrainOrderState.sc_kTrainOrderStateNormal, TrainOrder(0).getOrderState());
        Assert.InRange(Trains().getTrainObject().getTrainArrivedAt(), shippedAt + 60, ServerTime + 60);
        Assert.Contains("SCTrainNextOrdersPopUp/PopupGUI/Heading: The train is on its way.", Do(Station, "wait 0.5", "screen"));
    }

    [Fact]
    public void RepairWithoutTheCoinsIsRefused()
    {
        StartFarmWith(data => data["user"]["coins"] = 10);
        Do(Station, "wait 0.5");
        Assert.Contains("Not enough coins.", Do("click SCTrainRepairPopUp.repairButtonPressed", "wait 0.5", "screen"));
        Assert.Equal(10, User().getCoins());
        Assert.Equal(kGTrainRepairModeType.kgTrainReadyToRepair, Trains().getTrainRepairStatus());
    }

    [Fact]
    public void CarWithMissingGoodsIsNotFilledUntilTheyAreBought()
    {
        StartWithTrain(-5);
        Do("tap 21 -11", "wait 0.5");
        long coins = User().getCoins();
        Assert.Contains("SCResourceNeedPopUpLayer/PopupGUI/messageLbl_: You need 1 more items.", Fill(6));
        Assert.Equal(3, Stock("3_4_2"));
        Assert.Equal(sc_kTrainOrderState.sc_kTrainOrderStateNormal, TrainOrder(6).getOrderState());
        Assert.Equal(coins, User().getCoins());

        long gems = User().getBucks();
        Do("click SCResourceNeedPopUpLayer.purchaseButtonPressed", "wait 0.3");
        Assert.Equal(gems - 1, User().getBucks());
        Assert.Equal(0, Stock("3_4_2"));
        Assert.Equal(sc_kTrainOrderState.sc_kTrainOrderStateFilled, TrainOrder(6).getOrderState());
        Assert.Equal(coins + 28, User().getCoins());
    }

    // No friends server answers: the request stays open until the player fills the order.
    [Fact]
    public void HelpRequestStaysOpenUntilThePlayerFillsTheOrder()
    {
        StartWithTrain(-5);
        Do(Station, "wait 0.5", "pointer down SCTrainOrderItemMenuCell[3]", "click SCTrainOrdersPopUp.askForHelpButtonPressed", "wait 1");
        Assert.Equal(sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested, TrainOrder(3).getOrderState());
        Assert.Equal(1, Trains().getTrainObject().getHelpUsedOrderCount());
        Assert.Equal(1, Trains().getCurrentlyRequestedOrderCount());

        int feed = Stock("3_1_1");
        Fill(3);
        Assert.Equal(sc_kTrainOrderState.sc_kTrainOrderStateHelpFilled, TrainOrder(3).getOrderState());
        Assert.Equal(0, Trains().getTrainObject().getHelpUsedOrderCount());
        Assert.Equal(feed - 1, Stock("3_1_1"));
        Do("wait 1.1");
        Assert.Equal(6, (int)LastSave()["train_orders"][3]["state"]);
    }

    // A train with empty cars leaves only after the player confirms, without the shipment's
    // tickets; the filled order was paid when it was filled.
    [Fact]
    public void UnfilledTrainLeavesOnlyOnConfirmAndWithoutTheShipmentReward()
    {
        StartWithTrain(-5);
        Do(Station, "wait 0.5");
        Fill(0);
        int tickets = Tickets();
        Assert.Contains("SCTrainCastConfirmPopUp/PopupGUI/descTopLabel: Send the train now?", Do("click SCTrainOrdersPopUp.shipButtonPressed", "wait 0.3", "screen"));
        Assert.False(Trains().isTrainMoving());
        Assert.Equal(1, Trains().getTrainObject().getTrainSessionNum());

        Do("click SCTrainCastConfirmPopUp.confirmButtonPressed", "wait 0.3");
        Assert.True(Trains().isTrainMoving());
        Assert.Equal(2, Trains().getTrainObject().getTrainSessionNum());
        Assert.Equal(tickets, Tickets());
    }

    // Waiting for the next train, the station shows its orders' goods and the price to call it
    // now: the share of the 60 s interval left times 2 gems, rounded up.
    [Fact]
    public void TrainOnItsWayComesAtOnceForGems()
    {
        StartWithTrain(60);
        string next = Do(Station, "wait 0.5", "screen");
        Assert.Contains("SCTrainNextOrdersPopUp/PopupGUI/Heading: The train is on its way.", next);
        Assert.Contains("SCTrainNextOrdersPopUp/PopupGUI/priceLabel: 2", next);
        long gems = User().getBucks();
        Do("click SCTrainNextOrdersPopUp.purchaseButtonPressed", "wait 0.3");
        Assert.Equal(gems - 2, User().getBucks());
        Assert.True(Trains().getTrainObject().getTrainArrivedAt() - ServerTime <= 15);
    }

    // New orders: three cars of three like orders (ids 0 to 8), each car a different product of
    // one group unlocked below the player's level, in an amount that the level's coin range
    // buys, at most 5; the next train is due after 60 s.
    [Fact]
    public void NewTrainOrdersFollowTheLevelsCoinRange()
    {
        StartWithTrain(-5);
        ELMap range = SCGameState.sharedGameState().getTrainOrdersJsonManager().getCoinsInfoForLevel(4);
        int min = range.getIntValueForKey("min_coins", 0), max = range.getIntValueForKey("max_coins", 0);
        for (int round = 0; round < 10; round++)
        {
            Trains().generateNewTrainOrders(0, false, true, false);
            Assert.Equal(3, Trains().getOrdersMap().count());
            Assert.InRange(Trains().getTrainObject().getTrainArrivedAt() - ServerTime, 59, 60);
            string group = null;
            for (int id = 0; id < 9; id++)
            {
                SCTrainOrderModel order = TrainOrder(id), first = TrainOrder(id - id % 3);
                SCVGStorageOperationProduct product = (SCVGStorageOperationProduct)VGObject.getObjectForKey(order.getMetaId());
                Assert.Equal(first.getMetaId(), order.getMetaId());
                Assert.Equal(first.getItemCount(), order.getItemCount());
                Assert.True(product.getVisibleFromLevel() <= 3);
                group = group ?? product.getTrainOrderGroup();
                Assert.Equal(group, product.getTrainOrderGroup());
                int reward = product.getOrderRewardCoins();
                Assert.InRange(order.getItemCount(), Math.Max(1, Math.Min(5, min / reward)), Math.Max(1, Math.Min(5, max / reward)));
                Assert.Equal(order.getItemCount() * reward, order.getRewardCoins());
                Assert.Equal(order.getItemCount() * product.getOrderRewardXps(), order.getRewardXps());
            }
            Assert.NotEqual(TrainOrder(0).getMetaId(), TrainOrder(3).getMetaId());
            Assert.NotEqual(TrainOrder(3).getMetaId(), TrainOrder(6).getMetaId());
            Assert.NotEqual(TrainOrder(0).getMetaId(), TrainOrder(6).getMetaId());
        }
    }
}
