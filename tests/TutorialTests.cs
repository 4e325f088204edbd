/*
 * Plays the tutorial through the screen and through direct calls on the tutorial manager, checking
 * prompts, step flags and resumption after a restart. Steps done are kept as bits in two flag
 * words, with the current step stored beside them in the save. DragOverFields stands in for a
 * player's swipe over all six starting fields with a tool. Two tests start from a fresh farm; the
 * last one writes a save into SaveDir and starts the game on it.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The tutorial.
public class TutorialTests : GameTest
{
    /// <summary>
    /// Looked up on every call rather than cached, so the result follows the game state that is
    /// current after a restart.
    /// </summary>
    private static SCTutorialManager Tutorial()
    {
        return SCGameState.sharedGameState().getTutorialManager();
    }

    private static SCUser User()
    {
        return SCGameState.sharedGameState().getUser();
    }

    // The six fields of the new farm, the front one (24,24) last: a tap near the fields picks it.
    private void DragOverFields(string tool)
    {
        // The camera must settle first, or the drag coordinates would not land on the fields.
        WaitForCamera();
        foreach (string field in new[] { "20 22", "22 22", "24 22", "20 24", "22 24", "24 24" })
        {
            Do("pointer drag " + tool + " " + field);
        }
        // Releasing on the front field ends the drag, so the tool acts on all six fields.
        Do("pointer up " + tool + " 24 24");
    }

    [Fact]
    public void NewPlayerHarvestsAndSowsThroughTheFirstStepsAndARestartResumesThere()
    {
        StartFarm(readySave: false);
        // A new farm shows the language list first; it is closed before the tutorial begins.
        Do("wait 1", "click SCSelectLanguagePopUp.closeButtonPressed", "wait 1.5");
        Assert.Contains("SCTutorialMessageLayer/popUp/descriptionLabel_: Welcome to Farm! Let's start farming.", Do("screen"));
        Do("click SCTutorialMessageLayer.confirmButtonPressed", "wait 1");
        Assert.Contains("SCTutorialHarvestCropPopUp/popUp/titleLabel: Harvest crops", Do("screen"));
        Do("click SCTutorialHarvestCropPopUp.confirmButtonPressed", "wait 1");
        Assert.Contains("SCTutorialRacoon/popUp/descriptionLabel_: Drag the sickle over the wheat to harvest it.", Do("screen"));
        Assert.NotNull(GameObject.Find("Arrow_Grid"));

        // Each harvest counts; the racoon tells how many are left.
        Do("tap 22 24");
        WaitForCamera();
        // With one field dragged and the pointer still down, the count already reads 5 of the 6
        // fields left.
        Do("pointer drag SCPllowPatchOperation 20 22");
        Assert.Contains("SCTutorialRacoon/popUp/descriptionLabel_: Harvest 5 more fields.", Do("screen"));
        Assert.False(Tutorial().isDone(kTutorialStep.kTutorialCropsHarvestingAction));
        // After the release and the achievement popup close, the re-tap brings the tool back for
        // the remaining fields.
        Do("pointer up SCPllowPatchOperation 20 22", "click SCAchievementCompletePopUp.Close", "tap 22 24");
        DragOverFields("SCPllowPatchOperation");
        // The long wait gives the step time to complete and the next prompt time to appear.
        Do("click SCAchievementCompletePopUp.Close", "wait 6");
        Assert.True(Tutorial().isDone(kTutorialStep.kTutorialCropsHarvestingAction));
        Assert.Null(GameObject.Find("Arrow_Grid"));
        Assert.Contains("SCTutorialCommonPopUp/confirmMenu/titleLable_: Sow crops", Do("screen"));

        Do("click SCTutorialCommonPopUp.confirmButtonPressed", "wait 1");
        Assert.DoesNotContain("Sow crops", Do("screen"));
        Do("tap 22 24");
        DragOverFields("SCPllowPatchOperation");
        Do("wait 1.5");
        Assert.Contains("SCTutorialMessageLayer/popUp/descriptionLabel_: Crops take some time to grow.", Do("screen"));
        Do("click SCAchievementCompletePopUp.Close", "wait 1.5");

        // The steps done are saved as bits 0 to 4 of the first flag word, with the step reached.
        Assert.Equal(31, (int)Save()["user"]["tutorial_completion_flag"]);
        Assert.Equal((int)kTutorialStep.kTutorialCropsTakeTimeNote, (int)Save()["user"]["tutorial_step"]);

        Do("quit");
        GameHost.Start(SaveDir);
        // This wait is longer than after a new start, so the resumed note has time to appear.
        Do("click LoadingHandler.PlayGameButtonAction", "wait 2.5");
        Assert.Contains("SCTutorialMessageLayer/popUp/descriptionLabel_: Crops take some time to grow.", Do("screen"));
        Do("click SCTutorialMessageLayer.confirmButtonPressed", "wait 1");
        Assert.True(Tutorial().isDone(kTutorialStep.kTutorialCropsTakeTimeNote));
        // Confirming the note marks it done and moves the step on to the next one.
        Assert.Equal((int)kTutorialStep.kTutorialCropsMultiplyVisual, User().getTutorialStep());
    }

    [Fact]
    public void StepsFromThirtyTwoOnAreFlaggedInTheSecondWord()
    {
        StartFarm(readySave: false);
        Tutorial().setDone(kTutorialStep.kTutorialBarnSiloItemSaleNote);
        // Marking the same step twice must leave exactly one bit set.
        Tutorial().setDone(kTutorialStep.kTutorialBarnSiloItemSaleNote);
        Assert.Equal(1 << 2, User().getTutorialFlag2());
        // The first word stays at 0, which shows the step's bit went only into the second word.
        Assert.Equal(0, User().getTutorialFlag());
        Assert.True(Tutorial().isDone(kTutorialStep.kTutorialBarnSiloItemSaleNote));
        // Bit 2 of the first word is another step, still to do.
        Assert.False(Tutorial().isDone(kTutorialStep.kTutorialCropsHarvestingAction));
        // One flagged step does not end the tutorial.
        Assert.True(Tutorial().isTutorialActive());
    }

    [Fact]
    public void TheLastNotesEndTheTutorialWithTheDailyBonusAndItDoesNotPlayAgain()
    {
        // A new farm whose player has just shipped the first order: steps 0 to 27 done.
        string save = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources/SampleGameState.json"));
        // 268435455 is 2^28 - 1, with bits 0 to 27 set. The replacements only take effect if the
        // sample JSON has this exact spacing; otherwise the text is left unchanged.
        save = save.Replace("\"tutorial_step\": 0", "\"tutorial_step\": 28").Replace("\"tutorial_completion_flag\": 0", "\"tutorial_completion_flag\": 268435455");
        Directory.CreateDirectory(SaveDir);
        File.WriteAllText(Path.Combine(SaveDir, "SampleGameState.txt"), save);
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1", "click SCSelectLanguagePopUp.closeButtonPressed", "wait 1.5");
        // At step 28 neither a note nor the daily bonus shows until the truck step is done.
        Assert.DoesNotContain("SCTutorialMessageLayer/popUp/", Do("screen"));
        Assert.DoesNotContain("DailyLoginBonusRacoon", Do("screen"));

        // Collecting the truck's coins finishes the truck step, as the truck does.
        Tutorial().setDone(kTutorialStep.kTutorialTruckCollectAction, 0.5f);
        Do("wait 1");
        Assert.Contains("descriptionLabel_: Well done! Your farm is ready to grow.", Do("screen"));
        Do("click SCTutorialMessageLayer.confirmButtonPressed", "wait 3");
        Assert.Contains("descriptionLabel_: Come back every day for a daily bonus!", Do("screen"));
        Do("click SCTutorialMessageLayer.confirmButtonPressed", "wait 1");
        Assert.Contains("DailyLoginBonusRacoon/SCRacoon/Description: Spin the wheel for a free daily bonus!", Do("screen"));
        // 0x7FFFFFFF sets bits 0 to 30, every step the first word can hold.
        Assert.Equal(0x7FFFFFFF, User().getTutorialFlag());

        Do("quit");
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 2.5");
        string screen = Do("screen");
        Assert.DoesNotContain("SCTutorialMessageLayer/popUp/descriptionLabel_: Come back", screen);
        Assert.Contains("DailyLoginBonusRacoon/SCRacoon/Description", screen);
        // After the restart the step stays on the daily login note; the closing notes do not play
        // again, but the daily bonus racoon still shows.
        Assert.Equal((int)kTutorialStep.kTutorialDailyLoginNote, User().getTutorialStep());
    }
}
