/*
 * Tests the dock and the mole mine at the farm's edge. Each test starts the ready farm through
 * Play with an edited save, taps a place by its coordinates, clicks popup buttons, and then checks
 * coins, gems, stored counts, model states and the saved JSON. FarmEdgeTest holds the shared taps
 * and the helpers for the user, the mine model, the dig price and the saved game. Item ids such as
 * "3_5_13" are compared as they stand. Reward keys in the save carry a "-" suffix, which the tests
 * strip after the last dash to get the item id. Gem checks count from the save's 50.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using LitJson;
using Xunit;

// The ready farm, edited, started as the player starts it. The places at the farm's edge are
// tapped where they stand: the dock at 84,42, the mole mine at -18,8.
public abstract class FarmEdgeTest : GameTest
{
    /// <summary>
    /// Commands for Do, so they can be mixed with waits and clicks in one call.
    /// </summary>
    protected const string Dock = "tap 84 42";
    protected const string Mine = "tap -18 8";

    protected static SCUser User()
    {
        return SCGameState.sharedGameState().getUser();
    }

    /// <summary>
    /// Fetched again at each call, so state checks follow the mine model the manager holds at that
    /// moment.
    /// </summary>
    protected static SCMoleMineModel MineModel() => SCGameState.sharedGameState().getMoleMineManager().getMineModelObject();

    // The speed-up price of three blasts with that many seconds left, as the game reckons it.
    protected static int DigPrice(long left) => UnityEngine.Mathf.CeilToInt(3f / 10f * left);

    // The save once the game has written its changes.
    protected JsonData Saved()
    {
        Do("wait 1.1");
        return LastSave();
    }
}

public class DockMineTests : FarmEdgeTest
{
    [Fact]
    public void DockIsRepairedAndItsBoatBringsTheCatchForHookAndBait()
    {
        Play(data => data["user"]["level"] = 6);
        // At level 6 the first tap offers the repair. Paying leaves 400 coins, and the 5-gem
        // speed-up leaves 45 gems.
        Assert.Contains("Repair the dock", Do(Dock, "wait 0.3", "screen"));
        Do("click SCDockRepairPopUp.repairButtonPressed", "wait 0.6");
        Assert.Equal(400, User().getCoins());
        Assert.Contains("SCTimerWindow/speedUpPriceLabel: 5", Do(Dock, "wait 0.6", "screen"));
        Do("click SCTimerWindow.speedUpButtonPressed", "wait 0.3");
        Assert.Equal(45, User().getBucks());
        // The finished repair leaves 7 of 3_5_13 in store.
        Assert.Equal(7, Stored("3_5_13"));

        // The tap places the fishing boat that the repair gave, and opens the dock.
        string popup = Do(Dock, "wait 0.3", "click SCDockPopUp.plusButtonPressed", "screen");
        Assert.Contains("hookCount_: x2", popup);
        Assert.Contains("timeLabel_: 3 Sec", popup);
        Do("click SCDockPopUp.confirmButtonPressed");
        Assert.Equal(5, Stored("3_5_13"));
        Assert.Equal(5, Stored("3_5_14"));
        Assert.Equal(kDockState.kDockStateProcessing, SCGameState.sharedGameState().GetDockManager().getDockModelObject().getDockState());
        JsonData dock = Saved()["grid_objs"]["DOCK"];
        Assert.Equal(2, dock["reward_meta_id"].Count);
        // Fish start from 0 and bait from the 5 now stored, so adding the drawn amounts gives the
        // counts expected after unloading.
        int fish = 0, bait = 5;
        foreach (string reward in dock["reward_meta_id"].Keys)
        {
            // Each key is an item id plus a "-" suffix, and only the fish 3_1_84 and the bait
            // 3_5_14 may be drawn.
            Assert.True(reward.StartsWith("3_1_84-") || reward.StartsWith("3_5_14-"), reward);
            if (reward.StartsWith("3_1_84-")) fish += (int)dock["reward_meta_id"][reward]; else bait += (int)dock["reward_meta_id"][reward];
        }

        // The boat sails out and back in (8 s each way); then each tap unloads one catch.
        Do("wait 10", Dock, "wait 0.3", Dock, "wait 0.3");
        Assert.Equal(fish, Stored("3_1_84"));
        Assert.Equal(bait, Stored("3_5_14"));
        JsonData saved = Saved();
        // The save must show the dock free again and repaired, with 1_6_21 among the makers.
        Assert.Equal((int)kDockState.kDockStateFree, (int)saved["grid_objs"]["DOCK"]["dock_state"]);
        Assert.Equal((int)kGDockRepairModeType.kgTrainRepaired, (int)saved["grid_objs"]["DOCK"]["DOCK_repair_status"]);
        Assert.Contains("1_6_21", saved["grid_objs"]["makers"].ToJson());
    }

    [Fact]
    public void ARepairWhoseTimeIsUpEndsWithoutGems()
    {
        // Zero gems proves that the repair ends without a speed-up purchase.
        Play(data => { data["user"]["level"] = 6; data["user"]["bucks"] = 0; });
        Do(Dock, "wait 0.3", "click SCDockRepairPopUp.repairButtonPressed", "wait 0.6");
        // The player comes back once the repair's time has run out; the timer ends it.
        SCDockModel dock = SCGameState.sharedGameState().GetDockManager().getDockModelObject();
        // Moves the start back by the full repair time plus one second, so the repair's time has
        // already run out.
        dock.setDockRepairStartTime(dock.getDockRepairStartTime() - Constants.DockRepairTime - 1);
        Do(Dock, "wait 0.8");
        Assert.Equal(kGDockRepairModeType.kgTrainRepaired, dock.getDockRepairStatus());
        Assert.Equal(7, Stored("3_5_13"));
        Assert.Equal(0, User().getBucks());
    }

    [Fact]
    public void ARepairGoingOnAcrossARestartStillCostsGemsToFinish()
    {
        // Status 2 with the server time as start is a repair that has only just begun. The
        // speed-up after the restart must still cost 5 gems, taking 50 down to 45.
        Play(data => { data["user"]["level"] = 6; data["grid_objs"]["DOCK"] = JsonMapper.ToObject("{\"cid\":\"1\",\"DOCK_repair_status\":2,\"DOCK_repair_start_time\":" + ServerTime + "}"); });
        Do(Dock, "wait 0.6", "click SCTimerWindow.speedUpButtonPressed", "wait 0.3");
        Assert.Equal(45, User().getBucks());
    }

    [Fact]
    public void MoleMineTakesTheChosenDynamiteAndGivesTheRewardsItDrew()
    {
        Play(data => data["user"]["level"] = 5);
        Assert.Contains("The moles found a mine", Do(Mine, "wait 0.3", "screen"));
        Do("click SCMoleMineIntroPopUp.confirmButtonPressed", "wait 0.3");
        // Three plus clicks show x3 and a minus brings it back to x2, so the confirm spends two.
        Do("click SCMoleMinePopUp.plusButtonPressed", "click SCMoleMinePopUp.plusButtonPressed", "click SCMoleMinePopUp.plusButtonPressed");
        Assert.Contains("itemCount_: x3", Do("screen"));
        string popup = Do("click SCMoleMinePopUp.minusButtonPressed", "screen");
        Assert.Contains("itemCount_: x2", popup);
        Assert.Contains("timeLabel_: 3 Sec", popup);
        Do("click SCMoleMinePopUp.confirmButtonPressed");
        // Confirming the two chosen sticks leaves one in store.
        Assert.Equal(1, Stored("3_5_1"));

        // Two draws from five equal shares: the even-out leaves the first reward out of the second.
        JsonData rewards = Saved()["grid_objs"]["mole_mine"]["reward_meta_id"];
        Assert.Equal(2, rewards.Count);
        Dictionary<string, int> expected = new Dictionary<string, int>();
        foreach (string reward in rewards.Keys)
        {
            // Strips the suffix after the last dash. A repeated id fails the test, and each
            // expected count is the current store plus the drawn amount.
            string key = reward.Substring(0, reward.LastIndexOf('-'));
            Assert.False(expected.ContainsKey(key), reward);
            expected[key] = Stored(key) + (int)rewards[reward];
        }

        // The dig ends once its 3 s have passed; then each tap unloads one reward.
        WaitFor(() => MineModel().getMineState() == kMoleMineState.kMoleMineStateCompleted, 3);
        // Two taps unload both rewards. After that the save must show the mine free with no
        // rewards left.
        Do(Mine, "wait 0.3", Mine, "wait 0.3");
        foreach (KeyValuePair<string, int> item in expected)
        {
            Assert.Equal(item.Value, Stored(item.Key));
        }
        JsonData mine = Saved()["grid_objs"]["mole_mine"];
        Assert.Equal((int)kMoleMineState.kMoleMineStateFree, (int)mine["mine_state"]);
        Assert.Equal(0, mine["reward_meta_id"].Count);
    }

    [Fact]
    public void BelowTheirUnlockLevelsDockAndMineOnlyTellTheLevel()
    {
        // The save is left at its own level, below both unlock levels. The taps only show the
        // status, and no popup opens.
        Play();
        Assert.Contains("statusLabel: Unlocks at level 6", Do(Dock, "wait 0.3", "screen"));
        string screen = Do(Mine, "wait 0.3", "screen");
        Assert.Contains("statusLabel: Unlocks at level 5", screen);
        Assert.DoesNotContain("PopupGUI", screen);
    }

    [Fact]
    public void MissingDynamiteCanBeBoughtToBlastButMissingHooksKeepTheBoatIn()
    {
        Play(data =>
        {
            data["user"]["level"] = 6;
            // Zero dynamite (3_5_1) and zero 3_5_13, the item the dock spends for hooks. Status 3
            // marks the dock as already repaired.
            SetStored(data, "barn_items", "3_5_1", 0);
            SetStored(data, "barn_items", "3_5_13", 0);
            data["grid_objs"]["DOCK"] = JsonMapper.ToObject("{\"cid\":\"1\",\"DOCK_repair_status\":3}");
        });
        Do(Mine, "wait 0.3", "click SCMoleMineIntroPopUp.confirmButtonPressed", "wait 0.3");
        // Confirming without dynamite offers it for 2 gems, and the mine stays free.
        string offer = Do("click SCMoleMinePopUp.confirmButtonPressed", "wait 0.3", "screen");
        Assert.Contains("messageLbl_: You need dynamite.", offer);
        Assert.Contains("priceLabel1: 2", offer);
        Assert.Equal(kMoleMineState.kMoleMineStateFree, MineModel().getMineState());
        // Buying leaves 48 gems, but the store stays at 0 because the bought dynamite goes into
        // the blast and the mine leaves the free state.
        Do("click SCResourceNeedPopUpLayer.purchaseButtonPressed", "wait 0.6");
        Assert.Equal(48, User().getBucks());
        Assert.Equal(0, Stored("3_5_1"));
        Assert.NotEqual(kMoleMineState.kMoleMineStateFree, MineModel().getMineState());

        Do(Dock, "wait 0.3");
        // With no hooks the dock refuses. Closing the offer leaves no popup, the dock stays free
        // and the 2 of 3_5_14 are not spent.
        Assert.Contains("messageLbl_: Not enough hooks or bait.", Do("click SCDockPopUp.confirmButtonPressed", "wait 0.3", "screen"));
        Assert.DoesNotContain("PopupGUI", Do("click SCResourceNeedPopUpLayer.crossButtonPressed", "wait 0.6", "screen"));
        Assert.Equal(kDockState.kDockStateFree, SCGameState.sharedGameState().GetDockManager().getDockModelObject().getDockState());
        Assert.Equal(2, Stored("3_5_14"));
    }

    [Fact]
    public void GemsFinishADigAtTheCountsPriceAndThreeBlastsFindThreeDifferentRewards()
    {
        Play(data => data["user"]["level"] = 5);
        Do(Mine, "wait 0.3", "click SCMoleMineIntroPopUp.confirmButtonPressed", "wait 0.3");
        // Two plus clicks make three blasts.
        Do("click SCMoleMinePopUp.plusButtonPressed", "click SCMoleMinePopUp.plusButtonPressed", "click SCMoleMinePopUp.confirmButtonPressed", "wait 0.6");
        // Three blasts take 10 s for 3 gems; the price falls with the time left on the game's
        // clock (the label counts a second less), so it is bounded by the clock before and after.
        long start = MineModel().getStartTime(), before = ServerTime;
        string window = Do(Mine, "wait 0.3", "screen");
        Assert.InRange(int.Parse(Regex.Match(window, "speedUpPriceLabel: (\\d+)").Groups[1].Value), DigPrice(start + 9 - ServerTime), DigPrice(start + 9 - before));
        before = ServerTime;
        Do("click SCAttributeWindow.speedUpButtonPressed", "wait 0.3");
        // The gems spent must lie between the prices for the full 10 s, reckoned with the clock
        // before and after the click.
        Assert.InRange(50 - User().getBucks(), DigPrice(start + 10 - ServerTime), DigPrice(start + 10 - before));
        Assert.Equal(kMoleMineState.kMoleMineStateCompleted, MineModel().getMineState());
        JsonData rewards = Saved()["grid_objs"]["mole_mine"]["reward_meta_id"];
        HashSet<string> keys = new HashSet<string>();
        foreach (string reward in rewards.Keys)
        {
            keys.Add(reward.Substring(0, reward.LastIndexOf('-')));
        }
        // Three distinct item ids among the rewards. Then three taps unload them all and free the
        // mine.
        Assert.Equal(3, keys.Count);
        Do(Mine, "wait 0.3", Mine, "wait 0.3", Mine, "wait 0.3");
        Assert.Equal(kMoleMineState.kMoleMineStateFree, MineModel().getMineState());
    }
}
