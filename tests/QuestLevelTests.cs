/*
 * Tests quests, XP and level-ups on the ready farm. Harvests are driven by dragging the sickle
 * over grown fields, and the level controller and quest manager are also called directly. The
 * worked numbers rest on the ready save's level 4, 500 coins, 50 gems and 5 XP, and on each
 * harvested crop giving 1 XP.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Quests, XP and levelling up.
public class QuestLevelTests : GameTest
{
    /// <summary>
    /// Meta id of the Harvester quest that the tests read back from the quest manager.
    /// </summary>
    private const string Harvester = "2_3_1";

    private static SCUser User()
    {
        return SCGameState.sharedGameState().getUser();
    }

    // The ready farm with the player's XP set, started as the host starts it.
    private void StartReadyFarmWithXp(int xp)
    {
        // Rewrites the XP by plain text replacement, which needs the save's exact text; if the
        // pattern is missing, the save keeps its own XP.
        string save = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Server/recovery/FARM2024.txt"));
        Directory.CreateDirectory(SaveDir);
        File.WriteAllText(Path.Combine(SaveDir, "SampleGameState.txt"), save.Replace("\"xp\": 5,", "\"xp\": " + xp + ","));
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1.5");
        AnswerStartNotes();
    }

    // The sickle over the first n of the farm's six grown fields.
    private void Harvest(int n)
    {
        // Grid cells of the six fields in drag order; n must be from 1 to 6.
        string[] fields = { "20 22", "22 22", "24 22", "20 24", "22 24", "24 24" };
        // The tap at 22 24 opens the field operations, and the camera must settle before the
        // drags.
        Do("tap 22 24");
        WaitForCamera();
        for (int i = 0; i < n; i++)
        {
            Do("pointer drag SCPllowPatchOperation " + fields[i]);
        }
        // The harvest clip plays before the crop's XP is given.
        Do("pointer up SCPllowPatchOperation " + fields[n - 1], "wait 1");
    }

    [Fact]
    public void HarvestsFinishAQuestThatTheHomeListsAndItsClaimPaysAndOpensTheNextStage()
    {
        StartReadyFarmWithXp(5);
        Harvest(5);
        Assert.Contains("achievementNameLabel: Harvester 1", Do("screen"));
        // After the achievement popup closes, the tap at 18 14 opens the home's quest list.
        Do("click SCAchievementCompletePopUp.Close", "tap 18 14", "wait 1");
        string screen = Do("screen");
        Assert.Contains("SCQuestsCell(Clone)/questNameLabel: Harvester", screen);
        Assert.Contains("SCQuestsCell(Clone)/subTaskStatusLabel: 5 / 5", screen);
        Assert.Contains("SCQuestsCell(Clone)/questNameLabel: Sower", screen);
        Assert.Contains("SCQuestsCell(Clone)/questButtonLabel: Claim", screen);

        // The unfinished quest's button does nothing.
        Do("click SCQuestsCell[1].questButtonPressed");
        Assert.Equal(500, User().getCoins());

        Do("click SCQuestsCell.questButtonPressed", "wait 3.5");
        // Claiming the first stage pays 10 coins and 2 XP: 500 becomes 510, and 5 starting XP + 5
        // harvest XP + 2 = 12 out of level 4's 55.
        Assert.Equal(510, User().getCoins());
        Assert.Equal(5 + 5 + 2, User().getExperience());
        Assert.Contains("subTaskStatusLabel: 5 / 15", Do("screen"));
        Assert.Contains("experienceLabel: 12/55", Do("screen"));
        SCQuestModel quest = SCGameState.sharedGameState().getQuestManager().getModelForKey(Harvester);
        // The quest moves to stage 2 and is in progress again, toward the new target of 15.
        Assert.Equal(sc_kQuestStage.sc_kQuestStage2, quest.getStage());
        Assert.Equal((int)sc_kQuestStatus.sc_kQuestStatusInProgress, quest.getStatus());
    }

    [Fact]
    public void ReachingTheLevelsXpPaysItsRewardsListsItsUnlocksAndOpensItsShopItems()
    {
        // 53 XP leaves level 4 two short of its 55.
        StartReadyFarmWithXp(53);
        Do("click SCControlLayer.shopClicked", "click SCShopScene.decorationTabPressed", "wait 0.5");
        Assert.Contains("itemDescLabel: Unlocks at level 5", Do("screen"));

        // Two harvests give the two XP that level 4 still needs.
        Do("click SCShopScene.Hide");
        Harvest(2);
        Assert.Equal(5, User().getLevel());
        Assert.Equal(0, User().getExperience());
        // Reaching level 5 pays 20 coins and 1 gem and resets XP to 0.
        Assert.Equal(500 + 20, User().getCoins());
        Assert.Equal(50 + 1, User().getBucks());
        // Waits 4 s for the level-up popup, which lists the level's unlocks.
        Do("wait 4");
        string screen = Do("screen");
        Assert.Contains("SCLevelUpPopup/PopupGUI/levelLabel_: 5", screen);
        Assert.Contains("SCLevelUpCell(Clone)/nameLabel_: Scarecrow", screen);
        Assert.Contains("SCLevelUpCell(Clone)/nameLabel_: Field", screen);

        Do("click SCLevelUpPopup.continueButtonPressed", "click SCControlLayer.shopClicked", "click SCShopScene.decorationTabPressed", "wait 0.5");
        Assert.DoesNotContain("Unlocks at level", Do("screen"));
        // The new level is also in the saved file.
        Assert.Equal(5, (int)Save()["user"]["level"]);
    }

    [Fact]
    public void OneRewardCanPassSeveralLevelsAndTheLastLevelKeepsItsXp()
    {
        StartFarm();
        SCLevelController levels = SCLevelController.sharedSCLevelController();
        // Level 4 needs 55, level 5 65: 5 + 115 passes both with nothing left over.
        levels.updateUserExperience(115);
        Assert.Equal(6, User().getLevel());
        Assert.Equal(0, User().getExperience());
        Assert.Equal(500 + 20 + 20, User().getCoins());

        // At level 15, XP keeps adding up and no level is gained: 0 + 1000 = 1000.
        User().setLevel(15);
        levels.updateUserExperience(1000);
        Assert.Equal(15, User().getLevel());
        Assert.Equal(1000, User().getExperience());
    }

    [Fact]
    public void EachStageIsClaimedOnceAndTheThirdClosesTheQuest()
    {
        StartFarm();
        SCQuestManager quests = SCGameState.sharedGameState().getQuestManager();
        quests.performQuestAction(sc_kQuestAction.sc_kQuestActionCropHarvest, "3_2_1", 30);
        SCQuestModel quest = quests.getModelForKey(Harvester);
        // 30 harvests meet the targets of all three stages (5, 15, 30): each claim pays its stage.
        quests.claimRewardsOfQuest(quest, Vector2.zero);
        quests.claimRewardsOfQuest(quest, Vector2.zero);
        // After two claims, the quest is still claimable for its third stage.
        Assert.Equal((int)sc_kQuestStatus.sc_kQuestStatusClaimable, quest.getStatus());
        quests.claimRewardsOfQuest(quest, Vector2.zero);
        // The three claims pay 35 coins and 2 gems in all.
        Assert.Equal(500 + 10 + 25, User().getCoins());
        Assert.Equal(50 + 2, User().getBucks());
        Assert.Equal((int)sc_kQuestStatus.sc_kQuestStatusClaimed, quest.getStatus());

        // Once claimed, the quest ignores further harvests, and the count stays at 30.
        quests.performQuestAction(sc_kQuestAction.sc_kQuestActionCropHarvest, "3_2_1", 5);
        Assert.Equal(30, quest.getCount());
    }
}
