/*
 * Drives the match-three mini-game through the game's command interface: the lock below level 8,
 * the internet check, the optional asset download and its stored flag, a win and its rewards, and
 * the season's last level. Each test sets network reachability on EngineHost before opening the
 * game, because without it only the internet popup appears. Level progress and the download flag
 * live in PlayerPrefs, which the tests read and set directly.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

// The match-three mini-game's entry (it unlocks at level 8).
public class Match3Tests : GameTest
{
    /// <summary>
    /// Starts the ready farm with the player's level raised to 8, the level the mini-game needs.
    /// </summary>
    private void StartLevel8Farm()
    {
        Play(data => data["user"]["level"] = 8);
    }

    [Fact]
    public void TheMiniGameIsDownloadedPlayedAndAWinPaysItsLevelRewards()
    {
        StartLevel8Farm();
        Assert.Contains("InternetPopUp/Match3DialogText: The puzzle game needs an internet connection.", Do("click SCControlLayer.ShowMatchTreeScene", "screen"));
        Do("click SCMainController.onCloseInternetPopUp");

        EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.Contains("MatchThreeDownloadPopUp/Match3DownloadText", Do("click SCControlLayer.ShowMatchTreeScene", "screen"));
        Do("click SCMainController.OnNoPressed");
        Assert.DoesNotContain("MatchThreeDownloadPopUp", Do("screen"));
        // Declining leaves the bundle absent, so the next open asks again.
        Assert.False(Match3AssetsBundleDownload.instance.ifAssetsBundleDownloaded());

        // Accepting and waiting 0.2 s completes the download and stores the flag that later starts
        // read.
        Do("click SCControlLayer.ShowMatchTreeScene", "click SCMainController.OnYesPressed", "wait 0.2");
        Assert.True(Match3AssetsBundleDownload.instance.ifAssetsBundleDownloaded());
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.ASSETS_BUNDLE_DOWNLOADED));

        Do("click SCControlLayer.ShowMatchTreeScene");
        Assert.True(SCGameQuit.sharedInstance.PlayingMatchThree);
        // While the puzzle runs, the farm's touch camera is switched off; it comes back after the
        // win.
        Assert.False(MobileTouchCameraActive());

        Do("click Match3Game.Win", "wait 1.2");
        Assert.False(SCGameQuit.sharedInstance.PlayingMatchThree);
        Assert.True(MobileTouchCameraActive());
        // The first level pays 50 coins and 2 gems, one a second.
        Do("click SCControlLayer.ClaimButtonPressed", "wait 2.5");
        // The 500 starting coins plus 50 make 550, the 50 gems plus 2 make 52, and the stored
        // level moves on to 2.
        Assert.Equal(550, SCGameState.sharedGameState().getUser().getCoins());
        Assert.Equal(52, SCGameState.sharedGameState().getUser().getBucks());
        Assert.Equal(2, PlayerPrefs.GetInt("Match3Level"));
        // The next level waits a minute, counted down in real time.
        Assert.InRange(PlayerPrefs.GetFloat("Match3TimeRemaining"), 55f, 60f);

        // The mini-game stays on the device: the next start opens it without a download.
        Do("quit");
        // A fresh start on the same save folder reads the stored flag, so the bundle counts as
        // downloaded without asking again.
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1");
        Assert.True(Match3AssetsBundleDownload.instance.ifAssetsBundleDownloaded());
    }

    [Fact]
    public void TheSeasonsLastLevelPaysItsRewardsAndTheFarmTakesTapsAfter()
    {
        StartLevel8Farm();
        EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        PlayerPrefs.SetInt("Match3Level", Constants.MatchThreeLevels);
        Do("click SCControlLayer.ShowMatchTreeScene", "click SCMainController.OnYesPressed", "wait 0.2", "click SCControlLayer.ShowMatchTreeScene");
        Do("click Match3Game.Win", "wait 1.2", "click SCControlLayer.ClaimButtonPressed", "wait 2.5");
        // The last level pays 500 coins and 10 gems: 500 becomes 1000 and 50 becomes 60.
        Assert.Equal(1000, SCGameState.sharedGameState().getUser().getCoins());
        Assert.Equal(60, SCGameState.sharedGameState().getUser().getBucks());
        // The tap at 28 14 opens the silo, which shows the farm takes input again after the
        // puzzle.
        Assert.Contains("SCStoragePopUp/PopupGUI/titleLabel: Silo", Do("tap 28 14", "wait 0.5", "screen"));

        // A win after the season's last level pays nothing more, and the farm still takes taps.
        Do("click SCStoragePopUp.closeButtonPressed", "wait 0.3", "click SCControlLayer.ShowMatchTreeScene");
        Do("click Match3Game.Win", "wait 1.2", "click SCControlLayer.ClaimButtonPressed", "wait 1.5");
        Assert.Equal(1000, SCGameState.sharedGameState().getUser().getCoins());
        Assert.Contains("SCStoragePopUp/PopupGUI/titleLabel: Silo", Do("tap 28 14", "wait 0.5", "screen"));
    }

    [Fact]
    public void BelowLevel8TheMiniGameStaysLocked()
    {
        StartFarm();
        AnswerStartNotes();
        EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        string screen = Do("click SCControlLayer.ShowMatchTreeScene", "screen");
        Assert.Contains("Unlocks at Level 8", screen);
        Assert.DoesNotContain("MatchThreeDownloadPopUp", screen);
    }

    /// <summary>
    /// The null check comes first, so a missing camera counts as inactive instead of throwing.
    /// </summary>
    private static bool MobileTouchCameraActive()
    {
        return BitBenderGames.MobileTouchCamera.Instance != null && BitBenderGames.MobileTouchCamera.Instance.gameObject.activeInHierarchy;
    }
}
