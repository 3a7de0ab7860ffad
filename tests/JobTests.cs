// One short test a job of ../shared/JOBS.md, through the game as the example host joins it.
using System.IO;
using System.Linq;
using talbelio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : Play
{
    [Fact]
    public void StartShowsTheReadyScreenOfASpeedLevel()
    {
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
        Do("tap 540 100");
        Assert.True(Game.GameStatus.IsReady);
        Do("tap 540 1000");
        Assert.True(Game.GameStatus.IsPlaying);
        Do("wait 1", "touch 540 1000", "move 810 1000", "wait 0.5");
        Assert.Equal(2f, Player.transform.position.x, 1);
        Assert.Equal(0, Count("[sound] Jump1"));
        Do("release", "wait 0.1");
        Assert.True(Player.transform.position.y > 0.5f);
        Do("tap 540 1000", "tap 540 1000");
        Assert.Equal(1, Count("[sound] Jump1"));
        Assert.Equal(1, Count("[sound] Jump2"));
        Do("wait 2");
        Assert.True(Game.GameStatus.IsPlaying);
        float z = Player.transform.position.z;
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
        Assert.True(WaitFor(() => Game.ScoreManager.CompanionScore == 1, 5));
        Assert.Equal(1, Count("[sound] BreakJail"));
        Companion freed = Engine.SceneObjects().Select(o => o.GetComponent<Companion>())
            .First(c => c != null && c.transform.Find("Cage") == null);
        Assert.True(freed.transform.Find("BreakFx").GetComponent<ParticleSystem>().isPlaying);
        Do("wait 3");
        Assert.InRange(Player.transform.position.z - freed.transform.position.z, -1, 8);
        Assert.True(freed.GetComponentInChildren<CatAnimator>().IsRunning);
    }

    [Fact]
    public void HittingABarricadeFromTheFrontIsAGameOver()
    {
        Start(level: 12, seed: 3);
        Do("tap 540 1000");
        Assert.True(WaitFor(() => Game.GameStatus.IsGameOver, 10));
        Assert.Equal(1, Count("[analytics] screen GameOver"));
        Assert.Equal(1, Count("[sound] Damage"));
        Assert.True(Find("DamageFx").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Player.GetComponent<Rigidbody>().velocity.z < 0);
    }

    [Fact]
    public void GameOverOffersAContinueThatResumesTheRunInvincible()
    {
        Start(level: 12, seed: 3);
        Do("tap 540 1000");
        WaitFor(() => Game.GameStatus.IsGameOver, 10);
        Do("wait 1.9");
        Assert.False(Shown("ContinuePanel"));
        Do("wait 1.6");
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
        float roomEnd = GameData.GetFloat("eEColorr", 1);
        Do("tap 540 1000");
        Assert.True(WaitFor(() => Game.GameStatus.IsCheckGoal, 40));
        Do("wait 1.9");
        Assert.Equal(1, DataManager.GetCurrentLv());
        Do("wait 0.2");
        Assert.True(Game.GameStatus.IsGoal);
        Assert.Equal(2, DataManager.GetCurrentLv());
        Assert.Equal(20, Game.ScoreManager.LastStandCats);
        Assert.Equal(1, Count("[sound] GreatCheer"));
        Assert.NotEqual(roomEnd, GameData.GetFloat("eEColorr", 1));
        Do("wait 1");
        Assert.True(Game.GameStatus.IsResult);
    }

    [Fact]
    public void TheResultCountsUpThePointsThatAreAddedToTheSavedTotal()
    {
        Start(cp: 100);
        PlayToResult();
        Assert.Equal("20/34", Text("FreeCatsTx"));
        Assert.Equal("20<size=34> (x1.1)</size>", Text("SaveCatsTx"));
        Assert.Equal("42", Text("CatsPtTx"));
        Do("wait 1");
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
        Assert.True(goal.position.y > 5);
        Assert.Equal(200, goal.position.z, 0);
        Do("wait 2.1");
        Assert.True(goal == null);
        Assert.True(Game.GameStatus.IsPlaying);
        Assert.Equal("2", Text("LvLeftTx"));
    }

    [Fact]
    public void APowerDrinkMakesThePlayerBigAndInvincibleFor12Seconds()
    {
        Start(level: 3);
        Do("tap 540 1000");
        Transform drink = Engine.SceneObjects().First(o => o.tag == "Item").transform;
        drink.position = Player.transform.position + new Vector3(0, 0, 6);
        Assert.True(WaitFor(() => Game.PlayerStatus.IsInvincible, 1));
        Assert.Equal(1, Count("[sound] PowerUp"));
        Do("wait 2");
        Assert.Equal(5f, Player.transform.localScale.x, 2);
        Do("wait 4");
        GameObject[] cubes = Enumerable.Range(0, 10).Select(i => Find("Cube" + i)).ToArray();
        Assert.Equal(5, cubes.Count(c => c.activeSelf));
        Do("wait 6");
        Assert.False(Game.PlayerStatus.IsInvincible);
        Assert.Equal(1, Count("[sound] PowerDown"));
        Assert.True(Count("[sound] DestroyBarricade") > 0);
        Do("wait 2");
        Assert.Equal(1f, Player.transform.localScale.x, 2);
    }
}
