// Tests of the rules, branches and error paths that the jobs rest on, related cases grouped.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using talbelio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests set stored values through GameData and call the static managers directly; the scene
/// starts only where touches, timers or overlays matter.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void PointsScaleOnlyTheCatsAtTheGoalByLevelAndRoundUp()
    {
        // 4 freed cats and 7 at the goal give 11, 13 and 18, which fit 4 + 7 × (1 + 0.1 × (level −
        // 1)) rounded up; at level 3, 12.4 becomes 13.
        var score = new ScoreManager();
        for (int i = 0; i < 4; i++) score.AddCompanion();
        score.SetLastStandCats(7);
        GameData.SetInt("clearLv", 1);
        Assert.Equal(11, score.CalCatsPoint());
        GameData.SetInt("clearLv", 3);
        Assert.Equal(13, score.CalCatsPoint());
        GameData.SetInt("clearLv", 11);
        Assert.Equal(18, score.CalCatsPoint());
    }

    [Fact]
    public void CatsPointsAreCappedAndCannotBeOverspent()
    {
        // 999,000 + 5000 stops at the cap, 999,999.
        GameData.SetInt("cp", 999_000);
        DataManager.AddCatsPoint(5000);
        Assert.Equal(999_999, DataManager.GetCurrentCp());
        GameData.SetInt("cp", 499);
        // Spending more than the balance returns false and keeps 499; spending exactly all of it
        // leaves 0.
        Assert.False(DataManager.UseCatsPoint(500));
        Assert.Equal(499, DataManager.GetCurrentCp());
        Assert.True(DataManager.UseCatsPoint(499));
        Assert.Equal(0, DataManager.GetCurrentCp());
    }

    [Fact]
    public void TheFirstTwoCharactersAreUnlockedAndTheFirstAffordableLockedOneIsOffered()
    {
        for (int i = 2; i < 7; i++) GameData.SetBool("unlockedCharaId" + i, false);
        // Characters 0 and 1 count as unlocked whatever is stored.
        Assert.True(DataManager.GetIsUnlockCharacter(0) && DataManager.GetIsUnlockCharacter(1));
        Assert.False(DataManager.GetIsUnlockCharacter(2));
        GameData.SetInt("cp", 499);
        // -1 means no locked character is affordable; with 2000 points character 2 is offered, and
        // once it is unlocked, character 3.
        Assert.Equal(-1, CharacterManager.GetUnlockableSkinFirstIndex());
        GameData.SetInt("cp", 2000);
        Assert.Equal(2, CharacterManager.GetUnlockableSkinFirstIndex());
        DataManager.UnlockCharacter(2);
        Assert.Equal(3, CharacterManager.GetUnlockableSkinFirstIndex());
    }

    [Fact]
    public void TheReviewIsAskedAtLevel6ThenAfter40MoreLevels()
    {
        // With reviewLv 0, level 5 is too early and level 6 asks, opening the store URL once.
        ReviewManager.Init();
        GameData.SetInt("reviewLv", 0);
        GameData.SetInt("clearLv", 5);
        Assert.False(DataManager.CheckPopReview());
        GameData.SetInt("clearLv", 6);
        Assert.True(DataManager.CheckPopReview());
        Assert.Equal(1, Count("[url] " + ReviewManager.STORE_URL));
        // After asking at 6, level 7 does not ask again, while 47, more than 40 levels on, does.
        GameData.SetInt("clearLv", 7);
        Assert.False(DataManager.CheckPopReview());
        GameData.SetInt("clearLv", 47);
        Assert.True(DataManager.CheckPopReview());
    }

    [Fact]
    public void OnlyTheStoreCurrenciesEurAndGbpLeaveConsentToTheOffer()
    {
        // Under a German culture Start leaves consent off, and no rewarded ad is ready without it.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Start();
        Assert.False(DataManager.IsGdpr);
        Assert.False(Get<AdManager>().GetIsReadyReward());
        // GBP leaves consent off, while JPY turns it on and makes the rewarded ad ready.
        DataManager.CheckIsoCurrencyCode("GBP");
        Assert.False(DataManager.IsGdpr);
        DataManager.CheckIsoCurrencyCode("JPY");
        Assert.True(DataManager.IsGdpr);
        Assert.True(Get<AdManager>().GetIsReadyReward());
    }

    /// <summary>
    /// Columns: level, minimum goal z, road types available, barricades and drinks both present,
    /// trucks present.
    /// </summary>
    [Theory]
    [InlineData(1, 200, 1, false, false)]
    [InlineData(3, 200, 1, true, false)]
    [InlineData(6, 300, 2, true, true)]
    [InlineData(12, 400, 3, true, true)]
    [InlineData(18, 400, 4, true, true)]
    [InlineData(24, 500, 4, true, false)]
    [InlineData(40, 500, 3, true, true)]
    [InlineData(41, 500, 4, true, true)]
    public void EachLevelHasItsCourse(int level, int goalZ, int roadTypes, bool barricade, bool truck)
    {
        GameData.SetInt("clearLv", level);
        CourseLevelManager.Init();
        Assert.Equal(goalZ, CourseLevelManager.GetGoalMinPosZ());
        Assert.Equal(roadTypes, CourseLevelManager.GetAvailableRoadType());
        Assert.Equal(barricade, CourseLevelManager.GetIsBarricade() && CourseLevelManager.GetIsInvincibleDrink());
        Assert.Equal(truck, CourseLevelManager.GetIsTruck());
        // Multiples of five run at 16, all other levels at 12.
        Assert.Equal(level % 5 == 0 ? 16 : 12, CourseLevelManager.Speed);
    }

    [Fact]
    public void EveryFifthLevelIsASpeedLevel()
    {
        foreach (int level in new[] { 5, 10, 45 })
        {
            GameData.SetInt("clearLv", level);
            CourseLevelManager.Init();
            Assert.True(CourseLevelManager.GetIsHighSpeedCourse());
            Assert.Equal(16, CourseLevelManager.Speed);
        }
    }

    [Fact]
    public void JapaneseTextsAndNotificationsByLevel()
    {
        // Under the invariant culture, texts and reminders are in English.
        Assert.Equal("Free", LanguageData.GetText("Free"));
        Assert.Equal("mew------!!(Please...Help!)", LanguageData.GetNotificationMessage(1));
        CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
        Assert.Equal("解放", LanguageData.GetText("Free"));
        Assert.Equal("ニャー…（助けて…）", LanguageData.GetNotificationMessage(0));
        Assert.Equal("ニャーーーー！（お願い！助けて！）", LanguageData.GetNotificationMessage(1));
        Assert.Equal("ニャー！ニャー！ニャー！ニャーーー！（翻訳不可）", LanguageData.GetNotificationMessage(2));
        // Index -1 gives the same message as index 2.
        Assert.Equal(LanguageData.GetNotificationMessage(2), LanguageData.GetNotificationMessage(-1));
        Assert.Equal("リー", CharacterManager.GetCharaName(4).Substring(0, 2));
    }

    [Fact]
    public void TheSaveFileGivesDefaultsWhenMissingAndReadsBackWhatWasFlushed()
    {
        // A folder of its own, emptied first, so the first reads find no save file.
        string folder = Path.Combine(SaveFolder, "gamedata");
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        try
        {
            // Restart clears the loaded data, so GameData reads the file again; with no file
            // there, each getter returns the default it was given.
            Restart();
            Assert.Equal(7, GameData.GetInt("clearLv", 7));
            Assert.Equal(0.5f, GameData.GetFloat("rSColorr", 0.5f));
            Assert.True(GameData.GetBool("Se", true));
            GameData.SetInt("clearLv", 12);
            GameData.SetFloat("rSColorr", 0.1234567f);
            GameData.SetBool("Se", false);
            // Flush writes the file; after the next Restart the values read back, with the float
            // 0.1234567f unchanged.
            GameData.Flush();
            Restart();
            Assert.Equal(12, GameData.GetInt("clearLv", 1));
            Assert.Equal(0.1234567f, GameData.GetFloat("rSColorr", 0));
            Assert.False(GameData.GetBool("Se", true));
        }
        finally
        {
            // The shared save path is restored and the data cleared again, so later tests read
            // their own file.
            System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
            Restart();
        }

        // A new start of the app: GameData reads its file again on first use.
        static void Restart() => typeof(GameData).GetField("data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void TouchesInTheButtonBandNeitherSteerNorJump()
    {
        Start();
        // The drag at y 200 lies in the band kept for buttons, so the player stays at x 0 and the
        // release does not jump.
        Do("tap 540 1000", "wait 0.5", "touch 540 200", "move 900 200", "release", "wait 0.5");
        Assert.Equal(0f, Player.transform.position.x, 2);
        Assert.Equal(0, Count("[sound] Jump1"));
    }

    [Fact]
    public void ThePlayerJumpsTwiceAtMostUntilItLands()
    {
        Start();
        // The first tap starts the run; the next three give Jump1, Jump2 and nothing; after
        // landing, the last gives Jump1 again, for counts of 2 and 1.
        Do("tap 540 1000", "wait 0.5", "tap 540 1000", "tap 540 1000", "tap 540 1000", "wait 2", "tap 540 1000");
        Assert.Equal(2, Count("[sound] Jump1"));
        Assert.Equal(1, Count("[sound] Jump2"));
    }

    [Fact]
    public void InvincibilityLasts12SecondsAndASecondDrinkRestartsIt()
    {
        Start();
        Do("tap 540 1000");
        Game.BecomeInvincible();
        Do("wait 4");
        // The second power-up at 4 s restarts the 12 s: the player is still invincible at 15.8 s,
        // past the first power-up's 12 s, and the power is over by 16.1 s.
        Game.BecomeInvincible();
        Assert.Equal(2, Count("[sound] PowerUp"));
        Do("wait 11.8");
        Assert.True(Game.PlayerStatus.IsInvincible);
        Do("wait 0.3");
        Assert.False(Game.PlayerStatus.IsInvincible);
    }

    [Fact]
    public void LettingTheContinueRunOutShowsTheResult()
    {
        RunIntoABarricade();
        // Without a click the result follows by 5.1 s, and no ad of any kind plays.
        Do("wait 5.1");
        Assert.False(Shown("ContinuePanel"));
        Assert.True(Game.GameStatus.IsResult);
        Assert.Equal(0, Count("[ad]"));
    }

    [Fact]
    public void AContinuedRunThatEndsPlaysTheRewardedAdBeforeItsResult()
    {
        RunIntoABarricade();
        Do("wait 2.1", "click ContinueBtn");
        Assert.True(WaitFor(() => Game.GameStatus.IsResult, 60));
        string output = Output;
        // After a continued run ends, the rewarded ad prints before the Result screen, and no
        // interstitial plays.
        Assert.True(output.IndexOf("[ad] reward ad shown") < output.IndexOf("[analytics] screen Result"));
        Assert.Equal(0, Count("[ad] interstitial"));
    }

    [Fact]
    public void FallingBelowTheRoadIsAGameOverWithoutAContinue()
    {
        Start();
        // Two drags of 540 pixels to the right take the player off the road.
        Do("tap 540 1000", "touch 540 1000", "move 1080 1000", "release", "touch 540 1000", "move 1080 1000", "release");
        Assert.True(WaitFor(() => Game.GameStatus.IsGameOver, 5));
        // The player falls below y -7, and 2.1 s later the result comes with no continue panel,
        // unlike a barricade crash.
        Assert.True(Player.transform.position.y < -7);
        Do("wait 2.1");
        Assert.False(Shown("ContinuePanel"));
        Assert.True(Game.GameStatus.IsResult);
    }

    [Fact]
    public void WithoutConsentTheResultAsksForItAndTheReviewComesAtLevel6()
    {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Start(level: 2);
        // Three debug presses take level 2 to 5, so the goal makes it 6: the review opens the
        // store once and, with no consent under a German culture, the consent offer covers the
        // result.
        Do("click DebugLvUpBtn", "click DebugLvUpBtn", "click DebugLvUpBtn");
        PlayToResult();
        Assert.Equal(1, Count("[url] " + ReviewManager.STORE_URL));
        Assert.True(Shown("GdprOfferOverlay"));
        Assert.False(Get<TouchListener>().enabled);
        Do("click PrivacyPolicyBtn");
        Assert.Equal(1, Count("[url] https://www.publisher.example/privacy_policy"));
        int cp = DataManager.GetCurrentCp();
        // Accepting adds 1500 points, turns consent on, saves Gdpr True and turns taps back on.
        Do("click AcceptBtn");
        Assert.Equal(cp + 1500, DataManager.GetCurrentCp());
        Assert.True(DataManager.IsGdpr);
        Assert.Contains("Gdpr\tTrue", File.ReadAllText(Path.Combine(SaveFolder, "gamedata.tsv")));
        Assert.False(Shown("GdprOfferOverlay"));
        Assert.True(Get<TouchListener>().enabled);
    }

    [Fact]
    public void DecliningConsentGivesNothingAndTurnsTapsBackOn()
    {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Start();
        PlayToResult();
        int cp = DataManager.GetCurrentCp();
        // Declining leaves points and consent unchanged.
        Do("click DeclineBtn");
        Assert.Equal(cp, DataManager.GetCurrentCp());
        Assert.False(DataManager.IsGdpr);
        Assert.True(Get<TouchListener>().enabled);
    }

    [Fact]
    public void ARestoreFindsNothingBoughtAndNoAdsStaysOff()
    {
        Start();
        Do("wait 0.1");
        // A restore with nothing bought says so and leaves no-ads off.
        Get<IapManager>().RestoreButtonClick();
        Do("wait 0.1");
        Assert.Equal(1, Count("[store] restore: nothing bought"));
        Assert.False(DataManager.IsNoAds);
    }
}
