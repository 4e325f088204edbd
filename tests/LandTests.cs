using System;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Land expansions, obstacles and fruit trees on the ready farm. Its locked plot e1
// (10,14) needs level 2 and one each of 3_5_9, 3_5_10 and 3_5_11; a tap at 14 20 selects the
// small wild tree o2 (14,24; axe 3_5_2), one at 12 31 the big stone o3 (dynamite 3_5_1); the
// apple tree t1 (16,28) is grown, grows again in 3 s and withers after 3 harvests.
public class LandTests : GameTest
{
    // The ready farm after the train's introduction notes, its save changed first by edit; the
    // notes it shows at the start are answered.
    private void StartReady(Action<JsonData> edit = null)
    {
        Play(data =>
        {
            data["user"]["tutorial_step"] = 48;
            data["user"]["tutorial_completion_flag2"] = 393215;
            edit?.Invoke(data);
        });
    }

    // Taps at tapX tapY and drags the tool of the palette that opens onto x y.
    private void UseTool(string operation, int tapX, int tapY, int x, int y)
    {
        Do("tap " + tapX + " " + tapY);
        WaitForCamera();
        Do("pointer down " + operation, "pointer drag " + operation + " " + x + " " + y, "pointer up " + operation);
    }

    private static int Count(string key)
    {
        return SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(key);
    }

    // The save once the autosave has run.
    private JsonData Saved()
    {
        Do("wait 1.1");
        return LastSave();
    }

    private static bool Lists(JsonData objects, string cid)
    {
        foreach (JsonData o in objects)
        {
            if ((string)o["cid"] == cid)
            {
                return true;
            }
        }
        return false;
    }

    [Fact]
    public void ThePlotJoinsTheFarmForItsItems()
    {
        StartReady();
        Assert.True(SCExtendedGridController.sharedSCExtendedGridController().isExpansionAreaOnGridPoint(new GridPoint(8, 12)));
        Do("tap 10 14");
        string screen = Do("screen");
        Assert.Contains("titleLabel_: Expand land", screen);
        Assert.Contains("requiredItemsAvailableCountLabel3_: 1", screen);
        Assert.True(GameObject.Find("confirmButton").GetComponent<Button>().interactable);

        Do("click SCStorageUpgradePopUp.confirmButtonPressed", "wait 0.5");
        Assert.Equal(0, Count("3_5_9") + Count("3_5_10") + Count("3_5_11"));
        Assert.False(SCExtendedGridController.sharedSCExtendedGridController().isExpansionAreaOnGridPoint(new GridPoint(8, 12)));
        Assert.Equal(0, Saved()["grid_objs"]["expansions"].Count);
    }

    [Fact]
    public void APlotIsRefusedBelowItsLevelAndWithoutItsItems()
    {
        StartReady(save => save["user"]["level"] = 1);
        Do("tap 10 14");
        string screen = Do("screen");
        Assert.Contains("statusLabel: Unlocks at level", screen);
        Assert.DoesNotContain("Expand land", screen);

        Do("quit");
        Directory.Delete(SaveDir, true);
        StartReady(save => SetStored(save, "barn_items", "3_5_10", 0));
        Do("tap 10 14");
        Assert.Contains("titleLabel_: Expand land", Do("screen"));
        Assert.False(GameObject.Find("confirmButton").GetComponent<Button>().interactable);

        // The same popup, shown next for the barn (23,13), shows its capacity again.
        Do("click SCStorageUpgradePopUp.closeButtonPressed", "wait 1", "tap 23 13", "wait 0.6", "click SCStoragePopUp.upgradeButtonPressed", "wait 0.3");
        Assert.Contains("upgradeVal: 75", Do("screen"));
    }

    [Fact]
    public void ObstaclesGoWithTheirToolsAndGiveXp()
    {
        StartReady();
        long xp = SCGameState.sharedGameState().getUser().getExperience();
        UseTool("SCObstacleOperation", 14, 20, 14, 24);
        // The tool is taken when the obstacle has gone, 3 s later.
        Assert.Equal(3, Count("3_5_2"));
        Do("wait 3.5");
        Assert.Equal(2, Count("3_5_2"));
        UseTool("SCObstacleOperation", 12, 31, 12, 31);
        Do("wait 3.5");
        Assert.Equal(2, Count("3_5_1"));
        Assert.Equal(xp + 6, SCGameState.sharedGameState().getUser().getExperience());
        JsonData obstacles = Saved()["grid_objs"]["obstacles"];
        Assert.False(Lists(obstacles, "o2"));
        Assert.False(Lists(obstacles, "o3"));
        Assert.True(Lists(obstacles, "o1"));
    }

    [Fact]
    public void WithoutTheToolTheObstacleStaysAndAsksForIt()
    {
        StartReady(save => SetStored(save, "barn_items", "3_5_2", 0));
        UseTool("SCObstacleOperation", 14, 20, 14, 24);
        Assert.Contains("SCResourceNeedPopUpLayer/PopupGUI", Do("screen"));
        Do("wait 3.5");
        Assert.Equal(3, SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getObstacles().count());
    }

    [Fact]
    public void AFruitTreeGivesItsHarvestsWithersAndIsChopped()
    {
        StartReady();
        SCTrees tree = (SCTrees)SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getTreesR().getValueAtIndex(0);
        for (int harvest = 1; harvest <= 3; harvest++)
        {
            Assert.Equal(sc_kTreeState.sc_kTreeStateFullyGrown, tree.getState());
            UseTool("SCTreeOperation", 16, 28, 16, 28);
            Assert.Equal(2 * harvest, Count("3_3_1"));
            Do("wait 3.2");
        }
        Assert.Equal(sc_kTreeState.sc_kTreeStateWithered, tree.getState());
        Assert.Equal(3, (int)Saved()["grid_objs"]["trees"][0]["harvest_count"]);

        // A withered tree offers its withered operation, the axe, which chops it down.
        UseTool("SCTreeOperation", 16, 28, 16, 28);
        Do("wait 1.5");
        Assert.Equal(2, Count("3_5_2"));
        Assert.Null(SCMainController.sharedMainController().getGridController().getUIObjectAtModelPoint(new GridPoint(16, 28)));
        Assert.Equal(0, SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getTreesR().count());
        Assert.Equal(0, Saved()["grid_objs"]["trees"].Count);
    }
}
