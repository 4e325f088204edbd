/*
 * Checks that a farm created from the title screen is saved with its starting coins, six patches
 * and one habitat, and reloads with the same values. It also checks the ad day counter when the
 * device culture writes the day first but the stored start date is written month first. The
 * culture change is undone in finally, so later tests run under the original culture.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewFarmLoadsFromTheTitleSavesAndLoadsAgain()
    {
        StartFarm(readySave: false);
        Assert.Contains("coinsCountLabel: 150", Do("screen"));
        Assert.Equal(6, Save()["grid_objs"]["patches"].Count);
        Assert.Equal(1, Save()["grid_objs"]["habitats"].Count);

        Do("quit");
        // The next start is on a device that writes the day first, from a first start on the 25th.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // With en-GB, a parse that follows the culture would swap the month and the day in the
        // stored date.
        CultureInfo.CurrentCulture = new CultureInfo("en-GB");
        try
        {
            GameHost.Start(SaveDir);
            // The start date is set after GameHost.Start but before the play button, so the game
            // reads this value when play begins; the pattern writes the month first on purpose.
            PlayerPrefs.SetString("AppStartDate", new DateTime(2026, 1, 25).ToString("MM / dd / yyyy"));
            Do("click LoadingHandler.PlayGameButtonAction", "wait 1");
            Assert.Contains("coinsCountLabel: 150", Do("screen"));
            Assert.Equal(6, Save()["grid_objs"]["patches"].Count);
            // The counter must equal the whole days elapsed since the stored start day, which it
            // does only if the month-first string is read as month first.
            Assert.Equal((DateTime.Today - new DateTime(2026, 1, 25)).Days, PlayerPrefs.GetInt("AdCounterInDays"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
