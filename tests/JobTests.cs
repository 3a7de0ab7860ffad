// One short test for each thing the game does, through the game as the example host joins it.
using System.IO;
using System.Linq;
using talbelio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Play.Start rewrites the stored level, points, unlocks and settings before loading the scene, so
/// each test starts from the state it names and not from an earlier test's progress.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void StartShowsTheReadyScreenOfASpeedLevel()
    {
        // Level 5 is a multiple of five, so the course speed is 16 instead of 12, as the level
        // table in RuleTests also checks.
        Start(level: 5, cp: 500);

        Assert.Equal(1, Count("[sound] Siren"));
        Assert.Equal(16, CourseLevelManager.Speed);
        Assert.Equal(new Color(1, 0, 0), Find("Foot(Clone)").GetComponent<Renderer>().sharedMaterial.color);
        Material room = Find("WallPiece(Clone)").GetComponent<Renderer>().sharedMaterial;
        Assert.True(room.color.r > 0 && room.color.g == 0);
        Assert.True(Game.GameStatus.IsReady);
        Assert.Equal("500", Text("CpTx"));
        Assert.Equal("5", Text("LvLeftTx"));
        Assert.Equal("6", Text("LvRightTx"));
        Assert.False(Shown("HowToPanel"));
        Assert.True(Get<AudioSource>().isPlaying);
        Assert.True(Player.transform.rotation.y > 0.99f);
        Color before = Find("UnlockableIcon").GetComponent<Image>().color;
        Engine.Run(0.1f);
        Assert.NotEqual(before, Find("UnlockableIcon").GetComponent<Image>().color);
    }

    [Fact]
    public void ATapStartsTheRunSwipesSteerAndReleasesJumpTwiceAtMost()
    {
        Start(level: 6, seed: 3);
        // A tap at y 100 falls in the band kept for buttons, as RuleTests checks at y 200, so only
        // the tap at y 1000 starts the run.
        Do("tap 540 100");
        Assert.True(Game.GameStatus.IsReady);
        Do("tap 540 1000");
        Assert.True(Game.GameStatus.IsPlaying);
        // A 270-pixel drag to the right moves the player to x 2, compared to one decimal place; no
        // jump happens while the finger stays down.
        Do("wait 1", "touch 540 1000", "move 810 1000", "wait 0.5");
        Assert.Equal(2f, Player.transform.position.x, 1);
        Assert.Equal(0, Count("[sound] Jump1"));
        Do("release", "wait 0.1");
        Assert.True(Player.transform.position.y > 0.5f);
        // The release played Jump1 and the first tap Jump2; the second tap adds nothing, since at
        // most two jumps happen before landing.
        Do("tap 540 1000", "tap 540 1000");
        Assert.Equal(1, Count("[sound] Jump1"));
        Assert.Equal(1, Count("[sound] Jump2"));
        Do("wait 2");
        Assert.True(Game.GameStatus.IsPlaying);
        float z = Player.transform.position.z;
        // With precision 0 both values are rounded to whole units: the camera stays 8 units behind
        // the player.
        Assert.Equal(z - 8, Camera.main.transform.position.z, 0);
        Assert.Null(Find("road:0"));
        Assert.NotNull(Find("road:4"));
        Assert.DoesNotContain(Engine.SceneObjects(), o => o.name == "CubeWall(Clone)" && o.transform.position.z < z - 40);
        Assert.True(Find("CurrentBar").GetComponent<Image>().fillAmount > 0.1f);
    }

    [Fact]
    public void RunningThroughACageFreesTheCatThatThenFollows()
    {
        Start();
        Do("tap 540 1000");
        // WaitFor steps at most 5 × 60 = 300 frames; on level 1 the first cage lies in the
        // straight path, so no steering is needed.
        Assert.True(WaitFor(() => Game.ScoreManager.CompanionScore == 1, 5));
        Assert.Equal(1, Count("[sound] BreakJail"));
        Companion freed = Engine.SceneObjects().Select(o => o.GetComponent<Companion>())
            .First(c => c != null && c.transform.Find("Cage") == null);
        Assert.True(freed.transform.Find("BreakFx").GetComponent<ParticleSystem>().isPlaying);
        Do("wait 3");
        // Three seconds on, the cat is between 1 unit ahead of and 8 units behind the player.
        Assert.InRange(Player.transform.position.z - freed.transform.position.z, -1, 8);
        Assert.True(freed.GetComponentInChildren<CatAnimator>().IsRunning);
    }

    [Fact]
    public void HittingABarricadeFromTheFrontIsAGameOver()
    {
        // RunIntoABarricade starts level 12 with seed 3, a course with barricades, and waits up to
        // 10 s for the game over.
        RunIntoABarricade();
        Assert.Equal(1, Count("[analytics] screen GameOver"));
        Assert.Equal(1, Count("[sound] Damage"));
        Assert.True(Find("DamageFx").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Player.GetComponent<Rigidbody>().velocity.z < 0);
    }

    [Fact]
    public void GameOverOffersAContinueThatResumesTheRunInvincible()
    {
        RunIntoABarricade();
        // The panel is still hidden 1.9 s after the crash; RuleTests clicks Continue at 2.1 s, so
        // the panel appears between those two times.
        Do("wait 1.9");
        Assert.False(Shown("ContinuePanel"));
        Do("wait 1.6");
        // The countdown is yellow by 3.5 s and red by 4.5 s; left alone until 5.1 s, it gives way
        // to the result.
        Assert.Equal(Color.yellow, Find("ContinueTimeTx").GetComponent<Text>().color);
        Do("wait 1");
        Assert.Equal(Color.red, Find("ContinueTimeTx").GetComponent<Text>().color);
        Do("click ContinueBtn");
        Assert.True(Game.GameStatus.IsPlaying);
        Assert.True(Game.PlayerStatus.IsInvincible);
        Assert.False(Shown("ContinuePanel"));
    }

    [Fact]
    public void AtTheGoalTheCatsOnItAreCountedAndTheLevelGoesUp()
    {
        Start();
        // The value under eEColorr is read before the run, defaulting to 1; after the goal,
        // rSColorr must hold a quarter of it, which is 0.25 if nothing was stored.
        float roomEnd = GameData.GetFloat("eEColorr", 1);
        Do("tap 540 1000");
        // The goal check begins within 40 s, and the level is raised only between 1.9 and 2.1 s
        // after that, together with the Goal state.
        Assert.True(WaitFor(() => Game.GameStatus.IsCheckGoal, 40));
        Do("wait 1.9");
        Assert.Equal(1, DataManager.GetCurrentLv());
        Do("wait 0.2");
        Assert.True(Game.GameStatus.IsGoal);
        Assert.Equal(2, DataManager.GetCurrentLv());
        Assert.Equal(20, Game.ScoreManager.LastStandCats);
        Assert.Equal(1, Count("[sound] GreatCheer"));
        Assert.Equal(roomEnd * 0.25f, GameData.GetFloat("rSColorr", 0));
        Do("wait 1");
        Assert.True(Game.GameStatus.IsResult);
    }

    [Fact]
    public void TheResultCountsUpThePointsThatAreAddedToTheSavedTotal()
    {
        Start(cp: 100);
        PlayToResult();
        // The level is already 2, so goal cats count 1.1 each: 20 freed plus 20 × 1.1 = 22 give
        // the 42 points.
        Assert.Equal("20/34", Text("FreeCatsTx"));
        Assert.Equal("20<size=34> (x1.1)</size>", Text("SaveCatsTx"));
        Assert.Equal("42", Text("CatsPtTx"));
        Do("wait 1");
        // One second later CpTx shows 100 + 42 = 142, and gamedata.tsv holds it as a tab-separated
        // cp line.
        Assert.Equal("142", Text("CpTx"));
        Assert.Contains("cp\t142\t", File.ReadAllText(Path.Combine(SaveFolder, "gamedata.tsv")));
    }

    [Fact]
    public void ATapAfterAGoalRaisesTheGoalThenTheNextRunStartsAtOnce()
    {
        Start();
        PlayToResult();
        Transform goal = GameObject.FindWithTag("Goal").transform;
        Do("tap 540 1000", "wait 1");
        // One second after the tap the goal has risen above y 5 but stays at z 200, level 1's goal
        // position in the course table.
        Assert.True(goal.position.y > 5);
        Assert.Equal(200, goal.position.z, 0);
        Do("wait 2.1");
        // Unity's == counts a destroyed object as null, so the goal is gone and the level 2 run
        // has started without another tap.
        Assert.True(goal == null);
        Assert.True(Game.GameStatus.IsPlaying);
        Assert.Equal("2", Text("LvLeftTx"));
    }

    [Fact]
    public void APowerDrinkMakesThePlayerBigAndInvincibleFor12Seconds()
    {
        Start(level: 3);
        Do("tap 540 1000");
        // The first Item is moved 6 units ahead of the running player so that it is picked up
        // within a second.
        Transform drink = Engine.SceneObjects().First(o => o.tag == "Item").transform;
        drink.position = Player.transform.position + new Vector3(0, 0, 6);
        Assert.True(WaitFor(() => Game.PlayerStatus.IsInvincible, 1));
        Assert.Equal(1, Count("[sound] PowerUp"));
        Do("wait 2");
        Assert.Equal(5f, Player.transform.localScale.x, 2);
        Do("wait 4");
        // Cube0 to Cube9 act as a ten-step timer: about 6 of the 12 seconds in, five are still
        // active.
        GameObject[] cubes = Enumerable.Range(0, 10).Select(i => Find("Cube" + i)).ToArray();
        Assert.Equal(5, cubes.Count(c => c.activeSelf));
        Do("wait 6");
        // After 2 + 4 + 6 = 12 s of waits the power is over with one PowerDown, at least one
        // barricade was broken, and two seconds later the scale is back to 1.
        Assert.False(Game.PlayerStatus.IsInvincible);
        Assert.Equal(1, Count("[sound] PowerDown"));
        Assert.True(Count("[sound] DestroyBarricade") > 0);
        Do("wait 2");
        Assert.Equal(1f, Player.transform.localScale.x, 2);
    }

    [Fact]
    public void AfterAGoalAtEveryFifthLevelTheSpecialOfferGivesPointsForAnAd()
    {
        Start(level: 2);
        // Two debug presses take level 2 to 4, so the goal raises it to 5 and the special offer
        // follows the result.
        Do("click DebugLvUpBtn", "click DebugLvUpBtn");
        PlayToResult();
        Assert.True(Shown("TimeOfferOverlay"));
        Assert.False(Get<TouchListener>().enabled);
        int cp = DataManager.GetCurrentCp();
        Do("wait 2.5");
        Assert.Equal(Color.yellow, Find("OfferTimeTx").GetComponent<Text>().color);
        Do("click OfferAdBtn");
        Assert.False(Shown("TimeOfferOverlay"));
        Assert.Equal(1, Count("[ad] reward ad shown"));
        Do("wait 1");
        // The ad adds 1500 points, shown in CpTx with the group separators of the invariant
        // culture that Play sets.
        Assert.Equal(cp + 1500, DataManager.GetCurrentCp());
        Assert.Equal((cp + 1500).ToString("N0"), Text("CpTx"));
        Assert.True(Get<TouchListener>().enabled);
    }

    [Fact]
    public void SettingsToggleAndStoreSoundMusicAndVibration()
    {
        Start();
        Do("click SettingBtn");
        Assert.False(Get<TouchListener>().enabled);
        Assert.True(Shown("HowToPanel"));
        Do("click SeBtn", "click BgmBtn", "click VibeBtn");
        Assert.All(new[] { "SeBtn", "BgmBtn", "VibeBtn" }, b =>
        {
            Assert.Equal("OFF", Find(b).transform.Find("ActiveTx").GetComponent<Text>().text);
            Assert.Equal(Color.gray, Find(b).GetComponent<Image>().color);
        });
        // Each GetBool gets true as its default, so this passes only if all three were stored as
        // false.
        Assert.False(GameData.GetBool("Se", true) || GameData.GetBool("Bgm", true) || GameData.GetBool("Vibe", true));
        Assert.False(Get<AudioSource>().isPlaying);
        Do("click BgmBtn");
        Assert.Equal("ON", Find("BgmBtn").transform.Find("ActiveTx").GetComponent<Text>().text);
        Assert.True(Get<AudioSource>().isPlaying);
        Do("click RateBtn");
        Assert.Equal(1, Count("[url] " + ReviewManager.STORE_URL));
        Do("click SettingCloseBtn");
        Assert.True(Get<TouchListener>().enabled);
        Assert.False(Shown("SettingPanel"));
    }

    [Fact]
    public void SkinsAreDraggedToUnlockedAndChosenThenTheGameReloadsWithThem()
    {
        // 600 points afford the 500-point Dr.Cat but not the 2,000-point skin after it.
        Start(cp: 600);
        Do("click SkinsBtn", "wait 0.3");
        Assert.False(Get<TouchListener>().enabled);
        Assert.Equal("Dr.Cat", Text("CharacterNameTx"));
        Assert.Equal("500 CP", Text("UnlockCpTx"));
        Color before = Find("UnlockBtn").GetComponent<Image>().color;
        Do("wait 0.1");
        Assert.NotEqual(before, Find("UnlockBtn").GetComponent<Image>().color);
        Do("click UnlockBtn");
        Assert.Equal(100, DataManager.GetCurrentCp());
        Assert.True(DataManager.GetIsUnlockCharacter(2));
        Do("click SelectPlayerBtn");
        Assert.Equal("Selected", Text("SelectPlayerBtnTx"));
        Assert.Equal(2, DataManager.GetPlayerCharacterId());
        Do("touch 540 1000", "move 440 1000", "release", "wait 0.3");
        Assert.Equal("Mameshiba", Text("CharacterNameTx"));
        Assert.Equal("2,000 CP", Text("UnlockCpTx"));
        // With 100 points left, the 2,000-point unlock is refused: a prompt shows and one Blip
        // plays.
        Do("click UnlockBtn", "wait 0.1");
        Assert.True(Shown("PromptOverlay"));
        Assert.Equal(1, Count("[sound] Blip"));
        Do("click FloorColorBtn");
        Assert.Equal(1, DataManager.GetFloorColorId());
        Do("click SkinsAdBtn", "wait 0.1");
        Assert.Equal(600, DataManager.GetCurrentCp());
        Do("click SkinsCloseBtn", "wait 0.1");
        Assert.NotNull(Find("DrCat(Clone)"));
        Assert.True(Game.GameStatus.IsReady);
    }

    [Fact]
    public void AScoreShareSendsTheMessageTheLinkAndTheScreenshot()
    {
        Start();
        PlayToResult();
        Do("click ShareScoreBtn");
        Assert.False(Get<TouchListener>().enabled);
        Assert.True(Shown("LoadingOverlay"));
        Assert.True(File.Exists(ScreenCaptureManager.ImagePath));
        // The share goes out between 0.9 and 1.1 s after the click, carrying the 42 points, the
        // store URL, and the image path and size.
        Do("wait 0.9");
        Assert.Equal(0, Count("[share]"));
        Do("wait 0.2");
        long size = new FileInfo(ScreenCaptureManager.ImagePath).Length;
        Assert.Equal(1, Count("[share] Now playing \"Cats Us\"!Get 42 Cats Point! #TORTELIO #CatsUs  | "
            + ReviewManager.STORE_URL + " | " + ScreenCaptureManager.ImagePath + " (" + size + " bytes)"));
        Assert.False(Shown("LoadingOverlay"));
        Assert.True(Get<TouchListener>().enabled);
    }

    [Fact]
    public void NoAdsAsksTheStoreThatDeclinesAndAPaidPurchaseStopsInterstitials()
    {
        Start(level: 40);
        Do("click NoAdsBtn", "wait 0.1");
        Assert.Equal(1, Count("[analytics] event connect_iap item_id=jp.tortelio.catsus.noads"));
        Assert.Equal(1, Count("[store] purchase jp.tortelio.catsus.noads: declined"));
        Assert.False(DataManager.IsNoAds);
        // The index is unused: GetIsReadyInterstitial is called up to 40 times and must say ready
        // at least once.
        Assert.Contains(Enumerable.Range(0, 40), i => Get<AdManager>().GetIsReadyInterstitial());
        // A NonConsumable product with the no-ads id is passed straight to ProcessPurchase, as the
        // store would after a paid purchase.
        var noAds = new UnityEngine.Purchasing.Product(new UnityEngine.Purchasing.ProductDefinition("jp.tortelio.catsus.noads",
            UnityEngine.Purchasing.ProductType.NonConsumable), new UnityEngine.Purchasing.ProductMetadata("USD"));
        Get<IapManager>().ProcessPurchase(new UnityEngine.Purchasing.PurchaseEventArgs(noAds));
        Assert.True(DataManager.IsNoAds);
        // The purchase is saved as NoAds True, and none of 40 later calls reports an interstitial
        // ready.
        Assert.Contains("NoAds\tTrue", File.ReadAllText(Path.Combine(SaveFolder, "gamedata.tsv")));
        Assert.DoesNotContain(Enumerable.Range(0, 40), i => Get<AdManager>().GetIsReadyInterstitial());
    }

    [Fact]
    public void ARewardedAdStopsTheMusicAndRewardsWhenTheAppComesBack()
    {
        Start();
        Do("click SkinsBtn");
        // Invoking onClick directly runs no frame, so the music is already stopped while the
        // points are still 0.
        Find("SkinsAdBtn").GetComponent<Button>().onClick.Invoke();
        Assert.False(Get<AudioSource>().isPlaying);
        Assert.Equal(0, DataManager.GetCurrentCp());
        // The next frame, the app's return, pays the 500 points, restarts the music and logs the
        // reward event.
        Engine.Step();
        Assert.Equal(500, DataManager.GetCurrentCp());
        Assert.True(Get<AudioSource>().isPlaying);
        Assert.Equal(1, Count("[analytics] event watched_reward_ads reward_type=CpNormalOffer"));
    }

    [Fact]
    public void GoingToTheBackgroundSchedulesFourRemindersThatComingBackCancels()
    {
        Start();
        // Pausing logs one cancel and four reminders, after 24, 48, 72 and 168 hours; only the
        // first text is checked in full, and resuming cancels once more.
        Do("pause");
        Assert.Equal(1, Count("[notification] in 24 h: Cats Us: mew...(Help us...)"));
        Assert.Equal(1, Count("[notification] in 48 h: "));
        Assert.Equal(1, Count("[notification] in 72 h: "));
        Assert.Equal(1, Count("[notification] in 168 h: "));
        Assert.Equal(1, Count("[notification] cancel all"));
        Do("resume");
        Assert.Equal(2, Count("[notification] cancel all"));
    }

    [Fact]
    public void OnAJapaneseDeviceTheTextsAreJapanese()
    {
        Start();
        System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");
        Start();
        Assert.Equal("タップでスタート", Text("TapToStart"));
        Do("click SkinsBtn", "wait 0.1");
        Assert.Equal("ネコ太郎", Text("CharacterNameTx"));
        Assert.Equal("選択中", Text("SelectPlayerBtnTx"));
        Do("pause");
        Assert.Equal(1, Count("[notification] in 24 h: Cats Us: ニャー…（助けて…）"));
        Do("click ShareSkinBtn", "wait 1.1");
        Assert.Equal(1, Count("[share] キャッツアスをプレイ中！ #TORTELIO #CatsUs "));
        Assert.Equal(0, Count("[exception]"));
    }

    [Fact]
    public void TheDebugButtonsRaiseAndLowerTheStoredLevel()
    {
        Start(level: 7);
        Do("click DebugLvUpBtn");
        Assert.Equal(8, DataManager.GetCurrentLv());
        Assert.Equal("8", Text("LvLeftTx"));
        Assert.Equal("9", Text("LvRightTx"));
        Do("click DebugLvDownBtn", "click DebugLvDownBtn");
        Assert.Equal(6, DataManager.GetCurrentLv());
        Assert.Equal("6", Text("LvLeftTx"));
    }

    [Fact]
    public void ScreensAndEventsReachTheAnalyticsServices()
    {
        Start();
        PlayToResult();
        // Analytics lines are kept in printed order; game_result says lv=2 because the goal has
        // already raised the level.
        string[] lines = Output.Split('\n').Where(l => l.StartsWith("[analytics]")).ToArray();
        Assert.Equal(new[] { "[analytics] screen Ready", "[analytics] event game_start lv=1 item_id=0 item_name=BossCat",
            "[analytics] screen Play", "[analytics] screen Goal", "[analytics] screen Result",
            "[analytics] event game_result lv=2 was_goal=True was_continue=False score=42" }, lines);
    }

    [Fact]
    public void TheLastScreenshotIsReadBackAsATextureOfItsSize()
    {
        Start();
        // After one frame the capture reads back as a texture the size of the host screen, 1080 ×
        // 1920.
        ScreenCaptureManager.Capture();
        Engine.Step();
        Texture2D texture = ScreenCaptureManager.GetCaptureTexture2D();
        Assert.Equal(1080, texture.width);
        Assert.Equal(1920, texture.height);
    }

    [Fact]
    public void TextFilesAreReadByTheirFirstLineWrittenAndSplit()
    {
        string path = Path.Combine(SaveFolder, "text.txt");
        File.Delete(path);
        Assert.Null(TextFileManager.ReadLocalFile(path));
        Assert.True(TextFileManager.WriteLocalFile(path, "a\tb\nc"));
        // Only the first line is read back; TSV splits per line and at tabs, and CSV keeps the
        // empty field between two commas.
        Assert.Equal("a\tb", TextFileManager.ReadLocalFile(path));
        Assert.Equal(new[] { new[] { "a", "b" }, new[] { "c" } }, TextFileManager.FormatTsvToList("a\tb\nc"));
        Assert.Equal(new[] { new[] { "1", "", "2" } }, TextFileManager.FormatCsvToList("1,,2"));
    }

    [Fact]
    public void SoundsPlayWhileSeIsOnAndThePowerKickVibratesWhileVibeIsOn()
    {
        Start(level: 3);
        // Opening settings sounds once and SE then goes off, so the closing click is silent and
        // the count is 1.
        Do("click SettingBtn", "click SeBtn", "click SettingCloseBtn");
        Assert.Equal(1, Count("[sound] TapBtn"));
        // In the next round the opening click is silent, SE comes back on, and two more TapBtn
        // sounds make 3.
        Do("click SettingBtn", "click SeBtn", "click SettingCloseBtn");
        Assert.Equal(3, Count("[sound] TapBtn"));
        Do("tap 540 1000");
        // Becoming invincible vibrates once while vibration is on; after Vibe is toggled off, a
        // second power-up adds none.
        Game.BecomeInvincible();
        Do("wait 2");
        Assert.Equal(1, Count("[vibrate]"));
        DataManager.ToggleSettingEnabled(DataManager.Setting.Vibe);
        Game.BecomeNormal();
        Do("wait 2");
        Game.BecomeInvincible();
        Do("wait 2");
        Assert.Equal(1, Count("[vibrate]"));
    }

    [Fact]
    public void ProgressAndSettingsAreReadBackAtTheNextStart()
    {
        string folder = Path.Combine(SaveFolder, "progress");
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        // The first process plays level 1 for 30 s, ending with 42 points, and turns SE off; the
        // second process must show those values from the same save folder.
        string first = Host("wait 0.1", "screen", "tap 540 1000", "wait 30", "click SettingBtn", "click SeBtn", "click SettingCloseBtn");
        Assert.Contains("  CpTx: 0", first);
        string second = Host("click SettingBtn", "screen");
        Assert.Contains("  CpTx: 42", second);
        Assert.Contains("  LvLeftTx: 2", second);
        Assert.Contains("  SeBtnTx: SE\n  ActiveTx: OFF", second);

        // Host runs the host program in a new process with the commands on standard input, so the
        // save file is read from scratch.
        string Host(params string[] commands)
        {
            var start = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + typeof(Host).Assembly.Location + "\" --seed 1")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true
            };
            start.Environment["PERSISTENT_DATA_PATH"] = folder;
            start.Environment["LC_ALL"] = "C.UTF-8";
            using var host = System.Diagnostics.Process.Start(start);
            host.StandardInput.Write(string.Join("\n", commands) + "\n");
            host.StandardInput.Close();
            // Reading all output before WaitForExit keeps the child from blocking on a full output
            // pipe.
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }
    }
}
