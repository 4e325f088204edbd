using System;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

// Sow crops from the patch palette, let them grow, harvest them with the sickle.
// The ready farm has six grown wheat patches (p1..p3 on row 22, p4..p6 on row 24). A tap in the
// patch field selects its front patch (p6) and opens its palette: the sickle when it is grown,
// the seeds when it is empty (wheat in Cell3, corn in Cell6, carrot in Cell9), its timer while
// it grows. Wheat grows in 4 s, corn in 10 s, carrot in 90 s.
public class CropTests : GameTest
{
    private static readonly int[][] Patches = { new[] { 20, 22 }, new[] { 22, 22 }, new[] { 24, 22 }, new[] { 20, 24 }, new[] { 22, 24 }, new[] { 24, 24 } };

    // The ready farm after the train's introduction notes (steps 47 and 48 done), its save
    // changed first by edit; the notes it shows at the start are answered.
    private void StartReady(Action<JsonData> edit = null)
    {
        Play(data =>
        {
            data["user"]["tutorial_step"] = 48;
            data["user"]["tutorial_completion_flag2"] = 393215;
            edit?.Invoke(data);
        });
    }

    // A finger takes the palette cell and drags it over the given patches.
    private void Drag(string cell, params int[][] over)
    {
        WaitForCamera();
        Do("pointer down " + cell);
        foreach (int[] p in over)
        {
            Do("pointer drag " + cell + " " + p[0] + " " + p[1]);
        }
        Do("pointer up " + cell, "wait 0.7");
    }

    private static SCPllowPatch Patch(int n)
    {
        return (SCPllowPatch)SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getPatches().getValueAtIndex(n - 1);
    }

    private static int Stage(int n)
    {
        return SCMainController.sharedMainController().getGridController().getUIObjectAtModelPoint(Patch(n).getLocation()).GetComponent<Animator>().GetInteger("stage");
    }

    private static int Silo(string key)
    {
        return SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(key);
    }

    private static SCUser User()
    {
        return SCGameState.sharedGameState().getUser();
    }

    // The save once the autosave has run.
    private JsonData Saved()
    {
        Do("wait 1.1");
        return LastSave();
    }

    private static int SavedCount(JsonData save, string list, string key)
    {
        foreach (JsonData item in save[list])
        {
            if ((string)item["meta_id"] == key)
            {
                return (int)item["count"];
            }
        }
        return 0;
    }

    [Fact]
    public void SowTwoCropsLetThemGrowAndHarvestThemIntoTheSilo()
    {
        StartReady();
        int wheat = Silo("3_2_1"), corn = Silo("3_2_2");
        long xp = User().getExperience();

        Do("tap 20 22");
        Drag("SCPllowPatchOperation", Patches);
        Assert.Equal(wheat + 12, Silo("3_2_1"));
        Assert.Equal(xp + 6, User().getExperience());
        for (int n = 1; n <= 6; n++)
        {
            Assert.Equal(sc_kPatchState.sc_kPatchStateIdle, Patch(n).getCurrentstate());
            Assert.Equal("", Patch(n).getCropKey());
        }

        Do("tap 20 22");
        // Sowing the selected patch turns its palette into the timer, so it comes last.
        Drag("Cell6", Patches[2], Patches[3], Patches[4]);
        Assert.Equal("3_2_2", Patch(3).getCropKey());
        Assert.Equal(1, Stage(3));
        Drag("Cell3", Patches[0], Patches[1], Patches[5]);
        Assert.Equal(wheat + 9, Silo("3_2_1"));
        Assert.Equal(corn - 3, Silo("3_2_2"));
        JsonData saved = Saved();
        Assert.Equal("3_2_1", (string)saved["grid_objs"]["patches"][0]["crop_id"]);
        Assert.Equal(corn - 3, SavedCount(saved, "silo_items", "3_2_2"));

        // The autosave keeps the growing crops: the farm loads them again and they grow on.
        Do("quit");
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1.5");
        Assert.Equal(sc_kPatchState.sc_kPatchStateFilled, Patch(3).getCurrentstate());
        Assert.Equal("3_2_2", Patch(3).getCropKey());
        Do("wait 2");
        Assert.True(Patch(1).isFullyGrown());
        Assert.Equal(3, Stage(1));
        // The corn is past half its 10 s (stage 2), or on a slow machine grown (stage 3).
        Assert.InRange(Stage(3), 2, 3);

        Do("wait 5");
        Assert.Equal(3, Stage(3));
        Do("tap 20 22");
        Drag("SCPllowPatchOperation", Patches);
        Assert.Equal(wheat + 15, Silo("3_2_1"));
        Assert.Equal(corn + 3, Silo("3_2_2"));
        saved = Saved();
        Assert.Equal(corn + 3, SavedCount(saved, "silo_items", "3_2_2"));
        foreach (JsonData patch in saved["grid_objs"]["patches"])
        {
            Assert.Equal("0", patch["started_at"].ToString());
        }
    }

    [Fact]
    public void SowingWithoutSeedsAsksToBuyThem()
    {
        StartReady();
        Do("tap 20 22");
        Drag("SCPllowPatchOperation", Patches);
        Do("tap 20 22");
        // Two carrot seeds sow two patches; the drag that runs out of seeds stops quietly.
        Drag("Cell9", Patches[0], Patches[1], Patches[2]);
        Assert.Equal(0, Silo("3_2_3"));
        Assert.Equal(sc_kPatchState.sc_kPatchStateIdle, Patch(3).getCurrentstate());
        Assert.DoesNotContain("SCResourceNeedPopUpLayer/PopupGUI", Do("screen"));

        // Taking a seed that is out of stock asks for it instead.
        long coins = User().getCoins();
        Do("tap 20 22");
        Drag("Cell9", Patches[2]);
        Assert.Contains("SCResourceNeedPopUpLayer/PopupGUI", Do("screen"));
        Assert.Equal(sc_kPatchState.sc_kPatchStateIdle, Patch(3).getCurrentstate());
        Do("click SCResourceNeedPopUpLayer.purchaseButtonPressed", "wait 0.5");
        Assert.Equal(sc_kPatchState.sc_kPatchStateFilled, Patch(3).getCurrentstate());
        Assert.Equal("3_2_3", Patch(3).getCropKey());
        Assert.Equal(0, Silo("3_2_3"));
        Assert.Equal(coins - 4, User().getCoins());

        // Declined: the patch stays empty and nothing is paid.
        coins = User().getCoins();
        Do("tap 20 22");
        Drag("Cell9", Patches[3]);
        Do("click SCResourceNeedPopUpLayer.crossButtonPressed", "wait 0.5");
        Assert.Equal(sc_kPatchState.sc_kPatchStateIdle, Patch(4).getCurrentstate());
        Assert.Equal("", Patch(4).getCropKey());
        Assert.Equal(coins, User().getCoins());
    }

    [Fact]
    public void SpeedUpCostsGemsAndIsRefusedWithoutThem()
    {
        StartReady(save => save["user"]["bucks"] = 1);
        Do("tap 20 22");
        Drag("SCPllowPatchOperation", Patches);
        Do("tap 20 22");
        Drag("Cell9", Patches[5], Patches[4]);
        Do("tap 20 22");
        Assert.Contains("speedUpButtonTextLabel: Grow instantly", Do("screen"));

        Do("click SCAttributeWindow.speedUpButtonPressed", "wait 0.5");
        Assert.Equal(0, User().getBucks());
        Assert.True(Patch(6).isFullyGrown());
        // The window goes on to the next growing crop; with no gems left it is not sped up.
        Do("click SCAttributeWindow.speedUpButtonPressed", "wait 0.5");
        Assert.False(Patch(5).isFullyGrown());
        Assert.Contains("SCNotEnoughCurrencyPopUp/PopupGUI", Do("screen"));
        Assert.Equal(0, User().getBucks());
    }

    [Fact]
    public void AFullSiloRefusesTheHarvestAndTheCropStays()
    {
        StartReady(save => save["grid_objs"]["silo"]["capacity"] = 19);
        int wheat = Silo("3_2_1");
        Do("tap 20 22");
        Drag("SCPllowPatchOperation", Patches[5]);
        Assert.Contains("SCStorageFullPopUpLayer/PopupGUI", Do("screen"));
        Assert.Equal(wheat, Silo("3_2_1"));
        Assert.Equal(sc_kPatchState.sc_kPatchStateFilled, Patch(6).getCurrentstate());
        Assert.True(Patch(6).isFullyGrown());
    }

    [Fact]
    public void AHarvestAtTheEndOfTheToolCountdownDropsATool()
    {
        StartReady(save => save["user"]["tool_gen_count"] = 1);
        int tools = 0;
        foreach (string key in new[] { "3_5_1", "3_5_2", "3_5_3", "3_5_4", "3_5_5", "3_5_6", "3_5_7", "3_5_8" })
        {
            tools += Silo(key);
        }
        Do("tap 20 22");
        Drag("SCPllowPatchOperation", Patches[5]);
        Do("wait 2");
        int after = 0;
        foreach (string key in new[] { "3_5_1", "3_5_2", "3_5_3", "3_5_4", "3_5_5", "3_5_6", "3_5_7", "3_5_8" })
        {
            after += Silo(key);
        }
        Assert.Equal(tools + 1, after);
        Assert.True(User().getToolGenerationCount() >= 50);
    }
}
