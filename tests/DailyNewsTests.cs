using System;
using System.IO;
using Xunit;

// Issue 20: daily login bonus, news panel and reward codes.
public class DailyNewsTests : GameTest
{
    private static SCUser User()
    {
        return SCGameState.sharedGameState().getUser();
    }

    // The ready farm past the train intro (which the daily racoon waits for at this level),
    // started as the host starts it.
    private void StartPastTrainIntro(bool online = false)
    {
        string save = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Server/recovery/FARM2024.txt"));
        Directory.CreateDirectory(SaveDir);
        File.WriteAllText(Path.Combine(SaveDir, "SampleGameState.txt"), save.Replace("\"tutorial_completion_flag2\": 32767", "\"tutorial_completion_flag2\": 524287"));
        GameHost.Start(SaveDir, online);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1.5");
        AnswerStartNotes();
    }

    [Fact]
    public void TheRacoonSpinsTheWheelOncePaysCoinsAndIsGoneUntilTheNextDay()
    {
        StartPastTrainIntro();
        Assert.Contains("DailyLoginBonusRacoon/SCRacoon/Description: Spin the wheel for a free daily bonus!", Do("screen"));
        Do("tap 27 20", "wait 0.5");
        Assert.Contains("SCDailyLoginSpin/PopupGUI/titleLabel_: Daily bonus", Do("screen"));

        // The prize: the base 20 coins times a factor from 0.5 to 1.5.
        Do("click SCDailyLoginSpin.spinButtonPressed", "wait 3.5");
        long prize = User().getCoins() - 500;
        Assert.InRange(prize, 10, 30);
        string screen = Do("screen");
        Assert.Contains("resultLabel_: You won " + prize + "!", screen);
        Assert.DoesNotContain("DailyLoginBonusRacoon", screen);

        // No second spin; the double spin is a purchase, and the store leaves it unpaid.
        Do("click SCDailyLoginSpin.spinButtonPressed", "click SCDailyLoginSpin.doubleSpinButtonPressed", "wait 0.5", "click SCDailyLoginSpin.spinButtonPressed", "wait 3.5");
        Assert.Equal(500 + prize, User().getCoins());
        Do("click SCDailyLoginSpin.closeButtonPressed", "quit");

        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1.5");
        Assert.DoesNotContain("DailyLoginBonusRacoon", Do("screen"));
        Assert.Equal(500 + prize, User().getCoins());
    }

    [Fact]
    public void TheBonusIsDueSixHoursAfterTheLastSpinAndASpunOneOnlyTheNextDay()
    {
        StartPastTrainIntro();
        SCMainController main = SCMainController.sharedMainController();
        SCDailyLoginManager daily = SCGameState.sharedGameState().getDailyLoginManager();
        long now = VGGameLoader.sharedInstance().getServerTime();
        Func<long, bool, bool> due = (hoursAgo, spun) =>
        {
            main.dailyLoginBonusRacoonPrefeb.SetActive(false);
            SCGameState.sharedGameState().getUserStats().setDailyLoginUseTime(now - hoursAgo * 3600);
            daily.SetIsFreeBonusAvailed(spun);
            main.checkToAddDailyLoginRaccon();
            return main.dailyLoginBonusRacoonPrefeb.activeSelf;
        };
        Assert.False(due(1, false));
        Assert.True(due(7, false));
        Assert.False(due(7, true));
        Assert.True(due(25, true));
        Assert.False(daily.GetIsFreeBonusAvailed());
    }

    [Fact]
    public void TheNewsPanelShowsTheDownloadedOffersAndACodeOfItsDataPaysOnce()
    {
        StartPastTrainIntro(online: true);
        Do("click SCControlLayer.newsPanelBtnClicked", "wait 0.5");
        string screen = Do("screen");
        Assert.Contains("SCCustomOfferCell(Clone)/descLabel_: 50 gems and 500 coins at half price.", screen);
        Assert.Contains("SCCustomOfferCell(Clone)/descLabel_: Twice the coins: 300 coins.", screen);
        Do("click SCCustomOfferLayer.closeButtonPressed");

        Func<string, string> redeem = code =>
        {
            Do("click SCControlLayer.openSettingsLayer", "wait 0.5", "click SCSettingLayer.RedeemRewardBtnPressed", "wait 1");
            TypeInto(code);
            Do("click SCRewardCodePopup.EnterCodeClicked", "wait 2.5");
            string message = Do("screen");
            Do("click MessageBox.RemovePopup", "wait 0.5");
            return message;
        };
        Assert.Contains("MessageBox/PopupGUI/MessageText: 100 coins and 5 gems", redeem("FARM100"));
        Assert.Equal(600, User().getCoins());
        Assert.Equal(55, User().getBucks());
        Assert.Contains("MessageText: This code has already been used.", redeem("FARM100"));
        Assert.Contains("MessageText: Wrong code.", redeem("FARM200"));
        Assert.Equal(600, User().getCoins());

        // The used code stays used in the saved game.
        Do("quit");
        GameHost.Start(SaveDir, true);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1.5");
        AnswerStartNotes();
        Assert.Contains("MessageText: This code has already been used.", redeem("FARM100"));
        Assert.Equal(600, User().getCoins());
    }
}
