/*
 * Checks the rules the win and save jobs rest on: star thresholds on the share of collected dots,
 * star and unlock bookkeeping over repeated wins, the cash when an ad is not watched to the end,
 * and what a save makes the next launch load.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules and branches that the jobs rest on, grouped.</summary>
public class RuleTests : EngineTest
{
    /// <summary>
    /// With 100 dots, 0 to 33 give one star, 34 to 65 two and 66 or more three; the cases sit on
    /// each side of both boundaries.
    /// </summary>
    [Theory]
    [InlineData(0, 1)]
    [InlineData(33, 1)]
    [InlineData(34, 2)]
    [InlineData(65, 2)]
    [InlineData(66, 3)]
    public void WinStarsFollowTheShareOfDots(int collected, int stars)
    {
        LevelUi().ShowWin(100, collected, 0);
        Assert.Equal(stars, GlobalsSingleton.Instance.LevelStars[0]);
    }

    [Fact]
    public void WinKeepsBestStarsAndOpenLevelsAndStopsAtTheLastLevel()
    {
        var ui = LevelUi();
        var save = GlobalsSingleton.Instance;
        save.LevelStars[0] = 3;
        save.LevelStars[1] = 2;
        // A one-star win keeps the stored 3, leaves the next level's 2 as it was and does not open
        // level 2.
        ui.ShowWin(10, 0, 0);
        Assert.Equal((3, 2, -1), (save.LevelStars[0], save.LevelStars[1], save.LevelStars[2]));
        save.SelectedLevel = GlobalsSingleton.LevelCount - 1;
        // On the last level nothing is added past the end, so the list keeps LevelCount entries.
        ui.ShowWin(10, 10, 0);
        Assert.Equal((3, GlobalsSingleton.LevelCount), (save.LevelStars[save.SelectedLevel], save.LevelStars.Count));
    }

    [Theory]
    [InlineData(ShowResult.Skipped, 0)]
    [InlineData(ShowResult.Failed, 1)]
    public void UnwatchedAdLeavesTheCash(ShowResult result, int errors)
    {
        var ui = LevelUi();
        ui.ShowWin(10, 10, 0);
        // Only a failed ad logs an error; either way time resumes, cash stays 750 and
        // ScoreToDouble is kept.
        Advertisement.NextResult = result;
        ui.ShowRewardedAd();
        Engine.Run(1);
        Assert.Equal((1f, 750, 750), (Time.timeScale, GlobalsSingleton.Instance.PlayerCash, ui.ScoreToDouble));
        Assert.Equal(errors, LogCount("Error: The ad failed"));
    }

    [Fact]
    public void SavedProgressIsWhatTheNextLaunchLoads()
    {
        var save = GlobalsSingleton.Instance;
        // A fresh launch has level 0 open with 0 stars, level 1 locked at -1, no cash and shadows
        // on.
        Assert.Equal((0, -1, 0, true), (save.LevelStars[0], save.LevelStars[1], save.PlayerCash, save.shadows));
        save.PlayerCash = 42;
        save.LevelStars[4] = 2;
        save.SaveProgress();
        NewLaunch();
        // Instance is read again after NewLaunch so the assertions see the reloaded values.
        save = GlobalsSingleton.Instance;
        Assert.Equal((42, 2, -1), (save.PlayerCash, save.LevelStars[4], save.LevelStars[5]));
    }
}
