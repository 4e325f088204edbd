/*
 * Plays the started game through script commands to check three things: the daily racoon's single
 * wheel spin, when the racoon is due again, and the news panel's offers with reward codes that pay
 * once. Each test first writes a prepared save into SaveDir and starts the host from it. The
 * checks read coins, gems and free storage straight from the shared game-state singletons,
 * measured against the save's 500 coins and 50 gems. Two tests quit and start the host again to
 * prove the result was kept in the saved game.
 */
using System;
using System.IO;
using Xunit;

// Daily login bonus, news panel and reward codes.
public class DailyNewsTests : GameTest
{
    /// <summary>
    /// Looked up at each call rather than kept in a field, so a read after a restart sees whatever
    /// user the shared game state then holds.
    /// </summary>
    private static SCUser User()
    {
        return SCGameState.sharedGameState().getUser();
    }

    // The ready farm past the train intro (which the daily racoon waits for at this level),
    // started as the host starts it.
    private void StartPastTrainIntro(bool online = false)
    {
        // The recovery save is read from the folder the test binaries run from.
        string save = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Server/recovery/FARM2024.txt"));
        Directory.CreateDirectory(SaveDir);
        // 32767 has the low 15 bits set and 524287 the low 19, so four more flag bits are turned
        // on. The replace only hits if the save holds exactly that text and spacing; otherwise the
        // save is written unchanged.
        File.WriteAllText(Path.Combine(SaveDir, "SampleGameState.txt"), save.Replace("\"tutorial_completion_flag2\": 32767", "\"tutorial_completion_flag2\": 524287"));
        GameHost.Start(SaveDir, online);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1.5");
        AnswerStartNotes();
    }

    // Free places in the barn and the silo together: a won item takes one per unit.
    private static int FreeStorage()
    {
        // Taken before and after a spin, the drop in this sum gives how many units of a won item
        // were stored.
        return SCBarnManager.sharedBarnManager().getAvailableStorageCount() + SCStorageManager.sharedStorageManager().getAvailableStorageCount();
    }

    [Fact]
    public void TheRacoonSpinsTheWheelOncePaysThePrizeItShowsAndIsGoneUntilTheNextDay()
    {
        StartPastTrainIntro();
        Assert.Contains("DailyLoginBonusRacoon/SCRacoon/Description: Spin the wheel for a free daily bonus!", Do("screen"));
        // Tapping at 27,20 must open the spin popup, as the next assertion checks.
        Do("tap 27 20", "wait 0.5");
        Assert.Contains("SCDailyLoginSpin/PopupGUI/titleLabel_: Daily bonus", Do("screen"));

        // The prize kind is drawn by the row's weights: 2 goods, 2 tools, 1 expansion item,
        // 2 gems at level 4, or the base 20 coins times a factor from 0.5 to 1.5.
        int free = FreeStorage();
        Do("click SCDailyLoginSpin.spinButtonPressed", "wait 3.5");
        string screen = Do("screen");
        // 14 is the length of "resultLabel_: ", so this takes the rest of that label's line as the
        // prize message.
        string won = screen.Substring(screen.IndexOf("resultLabel_: ") + 14).Split('\n')[0];
        // Coins and gems become gains over the save's 500 and 50. For example, a 20-coin base with
        // factor 1.5 gives coins = 30.
        long coins = User().getCoins() - 500, gems = User().getBucks() - 50;
        int items = free - FreeStorage();
        // Exactly one prize kind may pay: gems pay nothing else, a coin prize must quote the exact
        // gain, and otherwise the message names the count of stored items, which is 1 or 2.
        if (won == "You got 2 gems!")
            Assert.Equal((0L, 2L, 0), (coins, gems, items));
        else if (won == "You won " + coins + "!")
            Assert.True(coins >= 10 && coins <= 30 && gems == 0 && items == 0, won);
        else
        {
            Assert.Equal((0L, 0L), (coins, gems));
            Assert.Matches("^You won " + items + " [A-Z][a-z ]+!$", won);
            Assert.InRange(items, 1, 2);
        }
        Assert.DoesNotContain("DailyLoginBonusRacoon", screen);

        // No second spin; the double spin is a purchase, and the store leaves it unpaid.
        Do("click SCDailyLoginSpin.spinButtonPressed", "click SCDailyLoginSpin.doubleSpinButtonPressed", "wait 0.5", "click SCDailyLoginSpin.spinButtonPressed", "wait 3.5");
        Assert.Equal((500 + coins, 50 + gems, free - items), (User().getCoins(), User().getBucks(), FreeStorage()));
        Do("click SCDailyLoginSpin.closeButtonPressed", "quit");

        // Started offline this time. After the reload the racoon must still be gone and the prize
        // still kept.
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1.5");
        Assert.DoesNotContain("DailyLoginBonusRacoon", Do("screen"));
        Assert.Equal((500 + coins, 50 + gems, free - items), (User().getCoins(), User().getBucks(), FreeStorage()));
    }

    [Fact]
    public void TheBonusIsDueSixHoursAfterTheLastSpinAndASpunOneOnlyTheNextDay()
    {
        StartPastTrainIntro();
        SCMainController main = SCMainController.sharedMainController();
        SCDailyLoginManager daily = SCGameState.sharedGameState().getDailyLoginManager();
        long now = VGGameLoader.sharedInstance().getServerTime();
        // Hides the racoon first, so a true result can only come from this check. It sets the last
        // use hoursAgo × 3600 seconds before the server time and sets the spun flag before asking
        // the controller.
        Func<long, bool, bool> due = (hoursAgo, spun) =>
        {
            main.dailyLoginBonusRacoonPrefeb.SetActive(false);
            SCGameState.sharedGameState().getUserStats().setDailyLoginUseTime(now - hoursAgo * 3600);
            daily.SetIsFreeBonusAvailed(spun);
            main.checkToAddDailyLoginRaccon();
            return main.dailyLoginBonusRacoonPrefeb.activeSelf;
        };
        // Unspun: 1 hour is too soon and 7 hours is due. Spun: 7 hours is not due, but 25 hours
        // is.
        Assert.False(due(1, false));
        Assert.True(due(7, false));
        Assert.False(due(7, true));
        Assert.True(due(25, true));
        // The 25-hour check set the flag true before the call, so a false read here means showing
        // the racoon cleared it.
        Assert.False(daily.GetIsFreeBonusAvailed());
    }

    [Fact]
    public void TheNewsPanelShowsTheDownloadedOffersAndACodeOfItsDataPaysOnce()
    {
        // Started online, and the news panel must list these two offers.
        StartPastTrainIntro(online: true);
        Do("click SCControlLayer.newsPanelBtnClicked", "wait 0.5");
        string screen = Do("screen");
        Assert.Contains("SCCustomOfferCell(Clone)/descLabel_: 50 gems and 500 coins at half price.", screen);
        Assert.Contains("SCCustomOfferCell(Clone)/descLabel_: Twice the coins: 300 coins.", screen);
        Do("click SCCustomOfferLayer.closeButtonPressed");

        // Goes from settings to the redeem popup, types and enters the code, and keeps the screen
        // text before closing the message box. This returns the menus to their start for the next
        // call.
        Func<string, string> redeem = code =>
        {
            Do("click SCControlLayer.openSettingsLayer", "wait 0.5", "click SCSettingLayer.RedeemRewardBtnPressed", "wait 1");
            TypeInto(code);
            Do("click SCRewardCodePopup.EnterCodeClicked", "wait 2.5");
            string message = Do("screen");
            Do("click MessageBox.RemovePopup", "wait 0.5");
            return message;
        };
        // 500 + 100 = 600 coins and 50 + 5 = 55 gems. The repeat and the unknown code must leave
        // the coins at 600.
        Assert.Contains("MessageBox/PopupGUI/MessageText: 100 coins and 5 gems", redeem("FARM100"));
        Assert.Equal(600, User().getCoins());
        Assert.Equal(55, User().getBucks());
        Assert.Contains("MessageText: This code has already been used.", redeem("FARM100"));
        Assert.Contains("MessageText: Wrong code.", redeem("FARM200"));
        Assert.Equal(600, User().getCoins());

        // The used code stays used in the saved game.
        Do("quit");
        // Restarted online. After the reload the same code must still be refused and the coins
        // still 600.
        GameHost.Start(SaveDir, true);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1.5");
        AnswerStartNotes();
        Assert.Contains("MessageText: This code has already been used.", redeem("FARM100"));
        Assert.Equal(600, User().getCoins());
    }
}
