using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using Xunit;

// Truck orders from the orders board (36,21); the truck waits at 40,24 and a trip takes
// about 23 s. At level 3 the board gets the preset orders of presetOrders.json: slot 1 Tom (2
// chicken feed 3_1_1 and 2 wheat 3_2_1 for 20 coins and 6 XP), slot 2 Lucy (1 apple 3_3_1,
// which the farm lacks, and 2 eggs 3_4_2 for 22 coins and 6 XP). From level 4 on, orders come
// from the level's templates. A deleted order comes back after 10 s, or at once for 2 gems.
public class TruckOrderTests : GameTest
{
    // The ready farm at the given level, its save changed first by edit; the start notes closed.
    private void StartAtLevel(int level, Action<JsonData> edit = null)
    {
        Play(data =>
        {
            data["user"]["level"] = level;
            edit?.Invoke(data);
        });
    }

    // Opens the board and selects the order in the slot.
    private string Select(int slot)
    {
        Do("tap 36 21", "wait 0.5");
        return Do("pointer down SCOrderItemMenuCell[" + (slot - 1) + "]", "screen");
    }

    private static SCTruckOrderManager Orders() { return SCGameState.sharedGameState().getTruckOrderManager(); }

    private static SCOrdersModel Order(int slot) { return (SCOrdersModel)Orders().getOrdersMap().getValueForKey(slot.ToString()); }

    private static int Stock(string key) { return SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(key); }

    private static SCUser User() { return SCGameState.sharedGameState().getUser(); }

    private static bool TruckAvailable() { return SCOrderTruck.sharedInstance().getIsTruckAvailable(); }

    [Fact]
    public void ShippedOrderLeavesStorageAndTheReturningTruckPaysOnATap()
    {
        StartAtLevel(3);
        string board = Select(1);
        Assert.Contains("orderFromLabel_: Tom", board);
        Assert.Contains("coinsCountLbl_: 20", board);
        SCOrdersModel shipped = Order(1);
        int feed = Stock("3_1_1"), wheat = Stock("3_2_1");
        long coins = User().getCoins(), xp = User().getExperience();

        Do("click SCOrdersPopup.shipOrderClicked", "wait 0.5");
        Assert.Equal(feed - 2, Stock("3_1_1"));
        Assert.Equal(wheat - 2, Stock("3_2_1"));
        Assert.DoesNotContain("SCOrdersPopup/PopupGUI", Do("screen"));
        Assert.False(TruckAvailable());
        Assert.NotNull(Order(1));
        Assert.NotSame(shipped, Order(1));
        Assert.Equal(coins, User().getCoins());

        Do("wait 23.5", "tap 40 24", "wait 1.2");
        Assert.Equal(coins + 20, User().getCoins());
        Assert.Equal(xp + 6, User().getExperience());
        Assert.True(TruckAvailable());
        JsonData saved = LastSave();
        Assert.Equal(0, (int)saved["truck"]["coins"]);
        Assert.Equal(coins + 20, (int)saved["user"]["coins"]);
    }

    [Fact]
    public void OrderWithMissingGoodsAsksForThemAndShipsOnceTheyAreBought()
    {
        StartAtLevel(3);
        Select(2);
        int eggs = Stock("3_4_2");
        string refused = Do("click SCOrdersPopup.shipOrderClicked", "wait 0.5", "screen");
        Assert.Contains("SCResourceNeedPopUpLayer/PopupGUI/messageLbl_: You need 1 more items.", refused);
        Assert.Equal(eggs, Stock("3_4_2"));
        Assert.True(TruckAvailable());
        Assert.Equal(22, Order(2).getCoins());

        // Buy and start: the apple costs 1 gem, then the order ships.
        long gems = User().getBucks();
        Do("click SCResourceNeedPopUpLayer.purchaseButtonPressed", "wait 0.5");
        Assert.Equal(gems - 1, User().getBucks());
        Assert.Equal(eggs - 2, Stock("3_4_2"));
        Assert.Equal(0, Stock("3_3_1"));
        Assert.False(TruckAvailable());
    }

    [Fact]
    public void DeletedOrderWaitsItsTimeUnlessGemsSkipIt()
    {
        StartAtLevel(3, save => save["user"]["bucks"] = 3);
        Select(1);
        SCOrdersModel deleted = Order(1);
        long deletedAt = ServerTime;
        string waiting = Do("click SCOrdersPopup.deleteOrderCliked", "wait 0.3", "screen");
        Assert.NotSame(deleted, Order(1));
        Assert.Contains("orderItemsLabel_: Wait or get it now", waiting);
        Assert.Contains("speedupLabel_: 2", waiting);
        Assert.InRange(Order(1).getPublishTime(), deletedAt + 10, ServerTime + 10);

        // 2 gems publish it at once.
        string now = Do("click SCOrdersPopup.speedUpButtonPressed", "wait 0.3", "screen");
        Assert.Equal(1, User().getBucks());
        Assert.True(Order(1).getPublishTime() <= VGGameLoader.sharedInstance().getServerTime());
        Assert.DoesNotContain("Wait or get it now", now);

        // With 1 gem left the next deleted order can't be skipped; it comes after its 10 s.
        Do("pointer down SCOrderItemMenuCell[1]", "click SCOrdersPopup.deleteOrderCliked", "wait 0.3");
        Assert.Contains("Not enough gems.", Do("click SCOrdersPopup.speedUpButtonPressed", "wait 0.3", "screen"));
        Assert.Equal(1, User().getBucks());
        Assert.True(Order(2).getPublishTime() > VGGameLoader.sharedInstance().getServerTime());
        Do("click SCNotEnoughCurrencyPopUp.crossButtonPressed", "wait 10.5");
        Assert.DoesNotContain("Wait or get it now", Do("pointer down SCOrderItemMenuCell[1]", "screen"));
    }

    // At level 4 a new farm's board gets two orders; a tap on the truck fills it to the level's
    // four. Each order holds one to three different products from the level's tables, in
    // amounts from their count ranges, paying their order rewards times the client's
    // multipliers, rounded.
    [Fact]
    public void OrdersFillTheBoardToTheLevelsCountFromTheLevelsTables()
    {
        StartAtLevel(4);
        Assert.Equal(2, Orders().getOrdersMap().count());
        JsonData tables = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/2/4/4/2/productProb_1_50.json")))["4"];
        ELArray generated = new SCOrderTemplateController().generateNewOrdersR(30);
        Assert.Equal(30, generated.count());
        for (int i = 0; i < generated.count(); i++)
        {
            SCOrdersModel order = (SCOrdersModel)generated.getValueAtIndex(i);
            ELArray items = order.getOrderItems();
            Assert.InRange(items.count(), 1, 3);
            SCVGOrderClient client = (SCVGOrderClient)VGObject.getObjectForKey(order.getClientMetaId());
            float coins = 0f, xps = 0f;
            HashSet<string> products = new HashSet<string>();
            for (int j = 0; j < items.count(); j++)
            {
                SCOrderItemModel item = (SCOrderItemModel)items.getValueAtIndex(j);
                Assert.True(products.Add(item.getMetaId()));
                JsonData range = null;
                foreach (string type in tables.Keys)
                {
                    if (tables[type].Keys.Contains(item.getMetaId()))
                    {
                        range = tables[type][item.getMetaId()]["count_range"][items.count().ToString()];
                    }
                }
                Assert.NotNull(range);
                Assert.InRange(item.getCount(), (int)range["min"], (int)range["max"]);
                SCVGStorageOperationProduct product = (SCVGStorageOperationProduct)VGObject.getObjectForKey(item.getMetaId());
                coins += product.getOrderRewardCoins() * item.getCount();
                xps += product.getOrderRewardXps() * item.getCount();
            }
            Assert.Equal(Math.Max(1, (int)(coins * (float)client.getCoinMultiplier() + 0.5)), order.getCoins());
            Assert.Equal(Math.Max(1, (int)(xps * (float)client.getXpMultiplier() + 0.5)), order.getXPs());
        }

        Do("tap 40 24", "wait 0.5");
        Assert.Equal(4, Orders().getOrdersMap().count());
        for (int slot = 1; slot <= 4; slot++)
        {
            Assert.Equal(slot, Order(slot).getPosition());
        }
        Assert.Null(new SCOrderTemplateController().generateNewOrdersR(1));
    }
}
