/*
 * Coordinates one game scene. It wires itself into the UI, touch, camera, course and room
 * components, owns the status, score and player-status objects, and drives the game through ready,
 * play, game over or goal, and result. Game over and goal are settled after delays with Invoke, so
 * a later status change can still redirect them. Rewarded ads gate continues and the end of a
 * continued run. Update advances invincibility, its indicator, the camera and the UI bar only
 * while playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    GameStatus status;
    [SerializeField]
    Player player;
    [SerializeField]
    CatPowerIndicator indicator;
    PlayerStatus playerStatus;
    ScoreManager scoreManager;
    [SerializeField]
    GameUiController uiController;
    TouchListener touchListener;
    GameCamera gameCamera;
    CourseCreator courseCreator;
    CubeWallCreator roomCreator;

    public GameStatus GameStatus { get { return status; } }
    public Player Player { get { return player; } }
    public PlayerStatus PlayerStatus { get { return playerStatus; } }
    public ScoreManager ScoreManager { get { return scoreManager; } }
    public CourseCreator CourseCreator { get { return courseCreator; } }
    public CubeWallCreator RoomCreator { get { return roomCreator; } }

    void Awake()
    {
        // Level settings are initialised first because the components set up below read them.
        CourseLevelManager.Init();

        // References are handed out in Awake, so each component's Start already has gc.
        uiController.GameController = this;
        touchListener = GetComponent<TouchListener>();
        touchListener.GameController = this;
        gameCamera = GetComponent<GameCamera>();
        gameCamera.GameController = this;
        courseCreator = GetComponent<CourseCreator>();
        courseCreator.GameController = this;
        roomCreator = GetComponent<CubeWallCreator>();
        roomCreator.GameController = this;

        player.GameController = this;
    }

    void Start()
    {
        AnalyticsManager.LogScreen("Ready");
        status = new GameStatus();
        scoreManager = new ScoreManager();
        playerStatus = new PlayerStatus(this);

        bool isHighSpeed = CourseLevelManager.GetIsHighSpeedCourse();
        if (isHighSpeed)
        {
            AudioManager.Se(SeIndex.Siren);
        }
        roomCreator.SetRoom(isHighSpeed);

        // IsAutoRun is set by Next, so a following level skips the ready screen and starts at
        // once.
        if (!AppManager.IsAutoRun)
        {
            Ready();
        }
        else
        {
            Play();
        }
    }

    public void SetTapEnabled(bool isEnabled)
    {
        touchListener.enabled = isEnabled;
    }

    public void Ready()
    {
        status.Ready();
        player.Wait();
        uiController.Ready();
    }

    public void Play()
    {
        AnalyticsManager.LogGameStart(DataManager.GetPlayerCharacterId(), DataManager.GetCurrentLv());
        status.Play();
        uiController.Play();
        player.StartRun();
        AnalyticsManager.LogScreen("Play");
    }

    public void Pause()
    {
        status.Pause();
    }

    bool IsAvailableContinue()
    {
        // A continue is offered only while the player is still above y = 0, and only once per run.
        if (player.transform.position.y >= 0f && !status.WasContinue)
        {
            return true;
        }
        return false;
    }

    public void GameOver()
    {
        // Repeat calls while already over or showing results are ignored.
        if (status.IsGameOver || status.IsResult)
        {
            return;
        }
        AnalyticsManager.LogScreen("GameOver");
        status.GameOver();

        // The two-second delay lets the game-over scene play before the continue offer or the
        // result appears.
        Invoke("CheckGameOver", 2f);
    }

    public void CheckGameOver()
    {
        if (IsAvailableContinue() && AdManager.Instance.GetIsReadyReward())
        {
            uiController.Continue();
        }
        else if (status.WasContinue)
        {
            // A run that already used its continue goes through a rewarded ad before Result.
            AdManager.Instance.ShowReward(Result, AdManager.RewardType.Continue);
        }
        else
        {
            Result();
        }
    }

    public void CheckGoal()
    {
        status.CheckGoal();
        indicator.Hide();
        // After two seconds the goal counts only if status is still CheckGoal.
        Invoke("CheckPlayerStayGoal", 2f);
    }

    private void CheckPlayerStayGoal()
    {
        if (!status.IsCheckGoal)
        {
            return;
        }

        if (status.WasContinue)
        {
            AdManager.Instance.ShowReward(Goal, AdManager.RewardType.Continue);
        }
        else
        {
            Goal();
        }
    }

    public void Goal()
    {
        AnalyticsManager.LogScreen("Goal");
        status.Goal();
        uiController.Goal();
        scoreManager.SetTotalCats(courseCreator.GetSumCreatedCats());
        scoreManager.SetLastStandCats(courseCreator.CountLastStandCats());
        // 20 or more standing cats give the big cheer, and 5 to 19 give the normal one.
        if (scoreManager.LastStandCats >= 20)
        {
            AudioManager.Se(SeIndex.GreatCheer);
        }
        else if (ScoreManager.LastStandCats >= 5)
        {
            AudioManager.Se(SeIndex.Cheer);
        }
        // The level rises on every goal, and the room colour is kept only when the cleared level
        // was high-speed.
        DataManager.UpCurrentLv();
        if (!CourseLevelManager.GetIsHighSpeedCourse())
        {
            DataManager.ResetRoomColor();
        }
        Invoke("Result", 1f);

    }

    public void Result()
    {
        AnalyticsManager.LogScreen("Result");
        int catsPoint = scoreManager.CalCatsPoint();
        AchievementManager.SendScore(catsPoint);
        DataManager.AddCatsPoint(catsPoint);
        DataManager.Save();
        AnalyticsManager.LogGameResult(DataManager.GetCurrentLv(), status.WasGoal, status.WasContinue, catsPoint);
        status.Result();
        uiController.Result(scoreManager);
        SetTapEnabled(false);
    }

    public void ShowedResult() {
        // A goal with a special offer ready shows the offer and skips the GDPR and interstitial
        // steps.
        if (GameStatus.WasGoal && AdManager.Instance.GetIsReadySpecialOffer())
        {
            OverlayUiController.Instance.TimeOffer(SetTapEnabled, uiController.UpdateCatsPoint);
            return;
        }
        else if (GameStatus.WasGoal) {
            bool isReview = DataManager.CheckPopReview();
            // Notifications are set up only after goals above level 4, and only when no review
            // prompt was shown.
            if (!isReview && DataManager.GetCurrentLv() > 4) {
                NotificationManager.InitNotification();
            }
        }

        if (!DataManager.IsGdpr)
        {
            OverlayUiController.Instance.GdprOffer(SetTapEnabled, uiController.UpdateCatsPoint);
        }
        else
        {
            // Runs that used a continue already watched a reward ad, so they get no interstitial.
            if (AdManager.Instance.GetIsReadyInterstitial() && !status.WasContinue)
            {
                AdManager.Instance.ShowInterstitial();
            }
            SetTapEnabled(true);
        }
    }

    public void Continue()
    {
        status.Play();
        // Resuming grants invincibility, and the flag blocks any further continue.
        status.WasContinue = true;
        BecomeInvincible();
    }

    public void TryNext()
    {
        if (status.IsResult)
        {
            SetTapEnabled(false);
            uiController.HideUI();
            if (status.WasGoal)
            {
                // After a goal the goal area escalates for three seconds before the next scene
                // loads.
                courseCreator.EscalateGoal();
                Invoke("Next", 3f);
            }
            else
            {
                Next();
            }
        }
        else
        {
            Play();
        }
    }

    private void Next()
    {
        // Next loads the following game directly into play.
        AppManager.IsAutoRun = true;
        AppManager.Instance.ChangeScene(AppScene.Game);
    }

    public void ReloadGame()
    {
        AppManager.IsAutoRun = false;
        OverlayUiController.Instance.Loading(false, true, 1f);
        AppManager.Instance.ChangeScene(AppScene.Game);
    }

    public void UpdateScore()
    {
        scoreManager.AddCompanion();
    }

    public void BecomeInvincible()
    {
        indicator.Active();
        // While already invincible, the timer restarts instead of entering the state again.
        if (playerStatus.IsInvincible)
        {
            playerStatus.ResetInvincibleTimer();
            AudioManager.Se(SeIndex.PowerUp);
        }
        else
        {
            playerStatus.Invincible();
            player.BecomeInvincible();
        }
    }

    public void BecomeNormal()
    {
        playerStatus.Normal();
        player.BecomeNormal();
        indicator.Disactive();
    }

    void Update()
    {
        if (!status.IsPlaying)
        {
            return;
        }
        playerStatus.Update();
        if (playerStatus.IsInvincible)
        {
            // The indicator breaks cubes as the remaining invincibility ratio falls.
            indicator.UpdateRatio(playerStatus.CurrentInvincibleTimeRatio);
        }
        gameCamera.FollowPlayer();
        uiController.UpdateBar(false);
    }
}
