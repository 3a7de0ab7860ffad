/*
 * Hub for the in-game UI. It switches the ready, play, continue, result, settings and skins panels
 * in response to game events, and keeps the level progress bar in step with the player's distance.
 * It also adjusts the layout for the screen's safe area. Showing the result is a coroutine: it
 * runs the result count-up, then refreshes the start panel, then calls gc.ShowedResult. Opening
 * settings or skins turns tapping off; HideFullUI turns it back on and reloads if a reload was
 * requested meanwhile.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI; //! using UI

public class GameUiController : GameBehaviour
{
    /// <summary>
    /// Set by NeedReload and checked when HideFullUI closes the full-screen panels.
    /// </summary>
    bool isNeedReload;

    //***** SerializeField *****//
    [SerializeField]
    GameResultUi resultUI;

    [SerializeField]
    GameStartUi startUI;

    [SerializeField]
    GameContinueUi continueUi;

    [SerializeField]
    DistanceBar distanceBar;

    [SerializeField]
    SettingUi settingUi;

    [SerializeField]
    SkinsUi skinsUi;

    [SerializeField]
    GameObject howToUi;

    /// <summary>
    /// Seconds accumulated since the bar was last redrawn; UpdateBar uses it to limit redraws.
    /// </summary>
    float barUpdateTime;

    #region Monobehaviour
    private void Awake()
    {
        var rectT = GetComponent<RectTransform>();

        //! Uiが上下に（iPod touch5?の上方向の黒帯、iPhoneXの下方向の黒帯）ずれていたら
        if (Mathf.FloorToInt(Screen.height) != Mathf.FloorToInt(Screen.safeArea.height))
        {
            //! Uiが端末画面の外にはみ出しているので、位置を修正する
            distanceBar.transform.localPosition = new Vector3(
                distanceBar.transform.localPosition.x,
                distanceBar.transform.localPosition.y - 60f,
                distanceBar.transform.localPosition.z);
        }

        // The canvas height in UI units is shared through ScreenData, and the bottom tap area
        // ratio follows from it; for example, 300 / 1920 is about 0.156.
        ScreenData.UiScreenHeight = rectT.sizeDelta.y;
        ScreenData.UiTapAreaBottomRatio = 300f / ScreenData.UiScreenHeight;
    }

    // Use this for initialization
    void Start() {
        UpdateLv();
        // Forced so the bar shows the starting position immediately, without waiting for the 0.1 s
        // limit.
        UpdateBar(true);
        // continueUi needs this GameController before its countdown can call Result, so this
        // assignment must come before Continue is first used.
        continueUi.GameController = GameController;
        continueUi.Disactive();
    }

    #endregion //! Monobehaviour
    #region Ui Event Method

    //! ゲーム準備
    public void Ready() {
        startUI.ShowReady();
        // The how-to panel appears only while the stored level is below 5.
        if (DataManager.GetCurrentLv() < 5) {
            howToUi.SetActive(true);
        }
    }

    //! プレイ
    public void Play(){
        startUI.Init();
        howToUi.SetActive(false);
    }

    //! 一時停止
    public void Pause() {
    }

    //! コンテニュー
    public void Continue() {
        continueUi.Active();
    }

    public void OnContinue() {
        HideUI();
        gc.Continue();
    }

    //! ゲームオーバー
    public void GameOver() {

    }

    //! ゴール
    public void Goal() {
        UpdateBar(true);
    }

    //! ゲームリザルトを表示する
    public void Result(ScoreManager scoreManager)
    {
        // Started by name, so the coroutine can also be stopped by name.
        StartCoroutine("ShowResult", scoreManager);
    }

    #endregion
    #region General Method
    //! ゲームリザルトを徐々に表示させる
    IEnumerator ShowResult(ScoreManager scoreManager)
    {
        resultUI.gameObject.SetActive(true);

        if (gc.GameStatus.WasGoal) {
            distanceBar.Goal();
        }

        // Waits for the whole result count-up before the start panel animates the new total.
        yield return resultUI.ShowResultPoint(scoreManager);
        startUI.ShowResult();

        // Runs right after the start panel's count-up has been started, not after it has finished.
        gc.ShowedResult();
    }

    //! UIを消す
    public void HideUI() {
        
        resultUI.gameObject.SetActive(false);
        startUI.Hide();
        continueUi.Disactive();
    }

    public void ShowSetting() {
        gc.SetTapEnabled(false);
        settingUi.gameObject.SetActive(true);
        howToUi.SetActive(true);
        AnalyticsManager.LogScreen("Setting");
    }


    public void ShowSkins() {
        gc.SetTapEnabled(false);
        howToUi.SetActive(false);
        skinsUi.gameObject.SetActive(true);
        AnalyticsManager.LogScreen("Skin");
    }

    public void HideFullUI() {
        gc.SetTapEnabled(true);
        skinsUi.gameObject.SetActive(false);
        settingUi.gameObject.SetActive(false);
        howToUi.SetActive(false);
        // The reload happens only here, after the panels have closed, so leaving the settings
        // screen applies it.
        if (isNeedReload) {
            gc.ReloadGame();
        }
    }

    //! 言語が変わったらコケずに終了したい
    public void NeedReload() {
        isNeedReload = true;
    }

    public void UpdateLv() {
        distanceBar.SetStartLv(DataManager.GetCurrentLv());
    }

    //! CatsPointの表示を更新する
    public void UpdateCatsPoint() {
        startUI.UpdateCatsPoint();
    }

    //! 頻繁にUpdateしないよう、制限を付けたバーの更新
    public void UpdateBar(bool  isForce = false) {
        // Adds frame time and redraws at most every 0.1 s unless forced; at 60 fps that is roughly
        // every sixth call.
        barUpdateTime += Time.deltaTime;
        if (barUpdateTime < 0.1f && !isForce) {
            return;
        }

        barUpdateTime = 0;
        // Progress is the player's z position divided by the course's distance to goal. For
        // example, z = 50 with a distance of 200 fills a quarter of the bar, and z = 0 reads as
        // empty.
        distanceBar.SetCurrentPosRatio(GameController.Player.transform.position.z / GameController.CourseCreator.GetDistanceToGoal());
    }
    #endregion //! General Method
}
