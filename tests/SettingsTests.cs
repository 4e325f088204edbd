/*
 * Drives the settings popup through scripted Do commands and checks the audio, notification,
 * page-like reward, store-rating, issue-report and language settings against game singletons,
 * scene objects, PlayerPrefs and the save directory. Every test starts a farm and opens settings
 * through OpenSettings before it clicks anything inside the popup. Persistence checks always run
 * quit, GameHost.Start(SaveDir) and then the play button, so the game reloads from the same save
 * directory and PlayerPrefs it wrote before.
 */
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Settings, sound, notifications, language.
public class SettingsTests : GameTest
{
    /// <summary>
    /// Notification id queried by the pause test; its status reads Scheduled only while the game is
    /// paused with notifications on.
    /// </summary>
    private const int ComeBackNotification = 1111;

    /// <summary>
    /// The start-up notes are answered first so the control layer's settings button can be clicked;
    /// the screen dump is returned so callers can assert on the popup title.
    /// </summary>
    private string OpenSettings()
    {
        AnswerStartNotes();
        return Do("click SCControlLayer.openSettingsLayer", "wait 0.5", "screen");
    }

    [Fact]
    public void MusicAndSoundAreSwitchedOffAndStayOffAtTheNextStart()
    {
        StartFarm();
        Assert.Contains("SCSettingLayer/PopupGUI/titleLable: Settings", OpenSettings());
        Do("click SCSettingLayer.musicBtnClicked", "click SCSettingLayer.soundBtnClicked");
        // Each toggle clears its SoundManager flag and also mutes its AudioSource to 0, so both
        // the flags and the volumes are checked.
        Assert.False(SoundManager.sharedSoundManager().isBackgroundMusicOn());
        Assert.False(SoundManager.sharedSoundManager().isSoundOn());
        Assert.Equal(0f, GameObject.Find("bgMusic").GetComponent<AudioSource>().volume);
        Assert.Equal(0f, GameObject.Find("SoundManager").GetComponent<AudioSource>().volume);

        Do("quit");
        GameHost.Start(SaveDir);
        // The wait lets the farm scene load, so the muted state seen below must come from what was
        // stored before the quit.
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1");
        Assert.False(SoundManager.sharedSoundManager().isBackgroundMusicOn());
        Assert.False(SoundManager.sharedSoundManager().isSoundOn());
        // The ambience source also starts muted, which shows the sound setting reaches sources
        // created at load time.
        Assert.Equal(0f, GameObject.Find("farmAmbience").GetComponent<AudioSource>().volume);

        // On again: music comes back louder than at the start, as the code sets it.
        OpenSettings();
        Do("click SCSettingLayer.musicBtnClicked");
        Assert.Equal(1f, GameObject.Find("bgMusic").GetComponent<AudioSource>().volume);
        // The volume is stored as an int preference, so switching music on writes exactly 1.
        Assert.Equal(1, PlayerPrefs.GetInt("bgMusicVolume"));
    }

    [Fact]
    public void NotificationsAreScheduledWhenTheGamePausesOnlyWhileSwitchedOn()
    {
        StartFarm();
        OpenSettings();
        EngineHost.Pause(true);
        // Pausing schedules the reminder, and resuming cancels it, which is why the status falls
        // back to Unknown.
        Assert.Equal(NotificationStatus.Scheduled, AndroidNotificationCenter.CheckScheduledNotificationStatus(ComeBackNotification));
        EngineHost.Pause(false);
        Assert.Equal(NotificationStatus.Unknown, AndroidNotificationCenter.CheckScheduledNotificationStatus(ComeBackNotification));

        Do("click SCSettingLayer.notificationsBtnClicked");
        // GetInt defaults to 1 here, so reading 0 proves the click wrote the key rather than
        // leaving it absent.
        Assert.Equal(0, PlayerPrefs.GetInt("isNotificationON", 1));
        EngineHost.Pause(true);
        Assert.Equal(NotificationStatus.Unknown, AndroidNotificationCenter.CheckScheduledNotificationStatus(ComeBackNotification));
        EngineHost.Pause(false);
    }

    [Fact]
    public void LikingThePageUnlocksAOneTimeGemReward()
    {
        StartFarm();
        OpenSettings();
        Button claim = null;
        // GameObject.Find skips inactive objects and the claim button starts hidden, so every
        // object is scanned instead; if several share the name, the last one wins.
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (go.name == "facebookButton") claim = go.GetComponent<Button>();
        }
        Assert.False(claim.gameObject.activeSelf);
        Do("click SCSettingLayer.FacebookButtonClicked");
        // The page opens first, and only that click makes the claim button visible.
        Assert.Contains("https://fanpage.example/game", EngineHost.OpenedUrls);
        Assert.True(claim.gameObject.activeSelf);

        // The counter shows the gems once their stars have landed, or sooner when the HUD refreshes.
        Do("click SCSettingLayer.ClaimFacebookButtonClicked");
        // WaitFor polls the screen dump with a limit of 5, and the assert that follows fails
        // clearly if the label never reaches 55.
        WaitFor(() => Do("screen").Contains("gemsCountLabel: 55"), 5);
        Assert.Contains("gemsCountLabel: 55", Do("screen"));
        // Status 2 marks the reward as claimed, and the button stays non-interactable from then
        // on.
        Assert.Equal(2, PlayerPrefs.GetInt("FacebookLikeRewardStatus"));
        Assert.False(claim.interactable);

        // The next time the settings open, the reward stays claimed.
        Do("click SCSettingLayer.removePopUp", "wait 0.5", "click SCControlLayer.openSettingsLayer", "wait 0.5");
        Assert.Contains("claimLabel: You have claimed your reward", Do("screen"));
        Assert.False(claim.interactable);
    }

    [Fact]
    public void RateUsOpensTheStorePageAndReportIssueKeepsCopiesOfTheSaves()
    {
        StartFarm();
        OpenSettings();
        Do("click SCSettingLayer.RateUsPressed", "wait 0.5");
        Do("click SCRateUsPopUp.rateButtonPressed", "wait 0.5");
        Assert.Contains(EngineHost.OpenedUrls, url => url.Contains("details?id=com.farm.game"));

        // The report encodes the save as it stands: no frame, and so no autosave, runs in between.
        Do("click SCControlLayer.openSettingsLayer", "wait 0.5");
        // The plain save is read after the popup opens, so it is the exact state the report
        // encodes.
        string saved = System.IO.File.ReadAllText(System.IO.Path.Combine(SaveDir, "SampleGameState.txt"));
        Do("click SCSettingLayer.ReportIssuePressed");
        string encoded = System.IO.File.ReadAllText(System.IO.Path.Combine(SaveDir, "EncodedGameState.txt"));
        // The report file holds the save text as UTF-8 bytes in Base64, so decoding it must give
        // back the same string character for character.
        Assert.Equal(saved, System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(encoded)));
    }

    [Fact]
    public void ChoosingFrenchReloadsTextsAndItemNamesAndIsKeptForTheNextStart()
    {
        StartFarm();
        OpenSettings();
        string list = Do("click SCSettingLayer.languageButtonPressed", "wait 0.5", "screen");
        Assert.Contains("cell1_countryName: English", list);
        Assert.Contains("cell2_countryName: Français", list);

        // Cell 2 is the French entry listed above, and LanguageClicked confirms the selection.
        Do("click SCLanguageCell.cellIconTouched 2", "click SCLanguageCell.LanguageClicked", "wait 0.5");
        Assert.Equal("fr", SCGameState.sharedGameState().getUser().getLanguageCode());
        // Item names are reloaded too, so the item key 3_2_1 now returns the French name.
        Assert.Equal("Blé", ((VGItem)VGObject.getObjectForKey("3_2_1")).getName());
        // The settings, open under the list, now speak French too.
        Assert.Contains("SCSettingLayer/PopupGUI/titleLable: Réglages", Do("screen"));

        Do("quit");
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1");
        Assert.Equal("Blé", ((VGItem)VGObject.getObjectForKey("3_2_1")).getName());
        // After the restart, the locale table answers in French without the language being chosen
        // again.
        Assert.Equal("Réglages", ELLocaleManager.EL_LOCAL_VALUE("SETTINGS_TITLE"));

        // Choosing the language in use just closes the list.
        OpenSettings();
        Do("click SCSettingLayer.languageButtonPressed", "wait 0.5");
        Do("click SCLanguageCell.cellIconTouched 2", "click SCLanguageCell.LanguageClicked", "wait 0.5");
        // The stored code stays 2, the French cell, and the list closes without reloading
        // anything.
        Assert.Equal(2, PlayerPrefs.GetInt("currentLangCode"));
        Assert.DoesNotContain("SCSelectLanguagePopUp/PopupGUI", Do("screen"));
    }
}
