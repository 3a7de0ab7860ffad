// One short test a job of ../shared/JOBS.md, through the game as the example host joins it.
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
}
