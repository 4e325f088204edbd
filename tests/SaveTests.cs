/*
 * Checks how the farm is saved and loaded: the autosave and the save button, the two save files
 * written in turn with PlayerPrefs CurrentGameState marking the current one, the fallback to the
 * other file when one cannot be parsed, recovery by code, and how the delta manager merges changed
 * objects into the next save. The settings reward is the change that is observed, since each claim
 * adds 5 gems.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Save, load and recover the farm.
public class SaveTests : GameTest
{
    private string ReadyFarm()
    {
        // The shipped recovery farm, which loads at level 4 with 500 coins.
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Server/recovery/FARM2024.txt"));
    }

    // The page-like reward: five gems, a change of the user's currencies.
    private void EarnFiveGems()
    {
        AnswerStartNotes();
        Do("click SCControlLayer.openSettingsLayer", "wait 0.5", "click SCSettingLayer.FacebookButtonClicked", "click SCSettingLayer.ClaimFacebookButtonClicked");
    }

    [Fact]
    public void ChangesAreSavedByTheAutosaveAndTheSaveButtonAndTheNextStartShowsThem()
    {
        StartFarm();
        EarnFiveGems();
        // After 1.2 s, the autosave has written 50 + 5 = 55 gems.
        Do("wait 1.2");
        Assert.Equal(55, (int)LastSave()["user"]["bucks"]);

        // The save button saves at once, to the file and its backup in turn: the other one keeps
        // the save before. No frame runs between the change and the save, so no autosave either.
        UnityEngine.Object.FindObjectOfType<SCSettingLayer>().ClaimFacebookButtonClicked();
        UnityEngine.Object.FindObjectOfType<SCControlLayer>().SaveGameState();
        Assert.Equal(60, (int)LastSave()["user"]["bucks"]);
        // A CurrentGameState of 1 means the main file is current, so the backup holds the previous
        // save; any other value means the reverse.
        string other = PlayerPrefs.GetInt("CurrentGameState") == 1 ? "SampleGameStateBackup.txt" : "SampleGameState.txt";
        Assert.Equal(55, (int)LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(SaveDir, other)))["data"]["user"]["bucks"]);

        Do("quit");
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1");
        Assert.Contains("gemsCountLabel: 60", Do("screen"));
        // The next start loads the newest save: 60 gems and the ready farm's six fields.
        Assert.Equal(6, SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getPatches().count());
    }

    [Theory]
    [InlineData(1, "SampleGameState.txt", "SampleGameStateBackup.txt", "{\"data\": {\"user\"")]
    [InlineData(2, "SampleGameStateBackup.txt", "SampleGameState.txt", "")]
    public void ASaveThatCannotBeReadFallsBackToTheOtherFile(int current, string broken, string other, string brokenText)
    {
        Directory.CreateDirectory(SaveDir);
        // The broken file holds cut-off JSON in the first case and no text in the second; the
        // other file holds the ready farm.
        File.WriteAllText(Path.Combine(SaveDir, broken), brokenText);
        File.WriteAllText(Path.Combine(SaveDir, other), ReadyFarm());
        GameHost.Start(SaveDir);
        // The flag is set after the host starts and before Play is pressed, so the load tries the
        // broken file first.
        PlayerPrefs.SetInt("CurrentGameState", current);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1");
        // Level 4 and 500 coins show that the fallback loaded the ready farm.
        Assert.Equal(4, SCGameState.sharedGameState().getUser().getLevel());
        Assert.Contains("coinsCountLabel: 500", Do("screen"));
    }

    [Fact]
    public void RecoverByCodeLoadsTheShippedFarmAndRefusesOtherCodes()
    {
        StartFarm();
        EarnFiveGems();
        Do("click SCControlLayer.SaveGameState", "click SCSettingLayer.FixIssueBtnPressed", "wait 1");
        // Until a connection is reported, the change button only shows the no-internet message.
        Assert.Contains("No internet connection.", Do("click SCRecoverGamePopUp.changeButtonClicked", "wait 0.3", "screen"));
        Do("click MessageBox.RemovePopup", "wait 0.3");

        EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // An empty code and an unknown one are both refused, and the save keeps its 55 gems.
        foreach (string code in new[] { "", "NOPE" })
        {
            TypeInto(code);
            Assert.Contains("MessageBox/PopupGUI/MessageText: Wrong code.", Do("click SCRecoverGamePopUp.changeButtonClicked", "wait 0.3", "screen"));
            Do("click MessageBox.RemovePopup", "wait 0.3");
        }
        Assert.Equal(55, (int)LastSave()["user"]["bucks"]);

        TypeInto("FARM2024");
        Do("click SCRecoverGamePopUp.changeButtonClicked", "wait 0.3");
        Assert.Contains("MessageBox/PopupGUI/MessageText: Congratulations!", Do("screen"));
        Do("click SCSettingLayer.ClaimFacebookButtonClicked", "wait 1.2");
        // Closing the message closes the game; the recovered farm is what the next start loads.
        Do("click MessageBox.RemovePopup");
        // HasQuit confirms that closing the message ended the game, so a new start is needed.
        Assert.True(GameHost.HasQuit);
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1");
        // The next start shows the recovered farm's 50 gems, not the 55 from before the recovery.
        Assert.Contains("gemsCountLabel: 50", Do("screen"));
    }

    [Fact]
    public void TheDeltaMergesObjectsByClientIdAndDropsRemovedOnes()
    {
        StartFarm();
        SCFarm farm = SCGameState.sharedGameState().getFarmManager().getCurrentFarm();
        SCDeltaManager delta = SCDeltaManager.sharedDeltaManager();
        int patches = farm.getPatches().count();
        SCPllowPatch patch = (SCPllowPatch)farm.getPatches().getValueAtIndex(0);
        delta.addObject(patch, sc_kObjectType.sc_kObjectTypePatch);
        // Adding the same patch twice leaves a single entry, because the delta merges by client
        // id.
        delta.addObject(patch, sc_kObjectType.sc_kObjectTypePatch);

        SCPllowPatch another = new SCPllowPatch();
        ELMap map = patch.getMapR();
        // The copy gets the client id p9999, so it is saved as a separate patch.
        map.setKeyValue("cid", ELJsonUtil.createELMapFromString("{\"cid\": \"p9999\"}").getValueForKey("cid"));
        Assert.True(another.populate(map));
        delta.addObject(another, sc_kObjectType.sc_kObjectTypePatch);

        SCObstacle obstacle = (SCObstacle)farm.getObstacles().getValueAtIndex(0);
        int obstacles = farm.getObstacles().count();
        delta.removeObject(obstacle, sc_kObjectType.sc_kObjectTypeObstacle);

        Do("click SCControlLayer.SaveGameState");
        LitJson.JsonData grid = LastSave()["grid_objs"];
        // Patches grow by one, for p9999 only, and obstacles shrink by the one removed.
        Assert.Equal(patches + 1, grid["patches"].Count);
        Assert.Equal(obstacles - 1, grid["obstacles"].Count);
        foreach (LitJson.JsonData o in grid["obstacles"])
        {
            Assert.NotEqual(obstacle.getClientId(), (string)o["cid"]);
        }
    }
}
