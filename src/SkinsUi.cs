/*
 * Drives the skin picker: a horizontally draggable row of character models, one of which is
 * selected at a time and can be unlocked, chosen as player or companion, or paid for with a
 * rewarded ad. Start builds the row, and a single-finger drag moves it by the finger's change in
 * x. While a finger is down, the model nearest the row's centre becomes selected, and SetStatus
 * refreshes the models, badges, name and buttons. When the finger lifts, a coroutine eases the row
 * so the selected model is centred. selectedIndex is the shared state that every handler acts on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スキンのスクリプト ...
/// </summary>
public class SkinsUi : MonoBehaviour {
    [SerializeField]
    private GameUiController uiController;
    /// <summary>
    /// Stays -1 only until Start sets it, and it must be a valid index into characters from then
    /// on.
    /// </summary>
    private int selectedIndex = -1;
    private bool isTap = false;
    private float tapX;
    [SerializeField]
    private Transform characterRow;
    /// <summary>
    /// Models sit 100 units apart along x, so model i is at x = 100 * i, and the row's x is the
    /// negative of the centred model's x.
    /// </summary>
    private const int CHARA_SPACE_X = 100;

    private SkinStatusChanger[] characters;
    [SerializeField]
    private Button playerBtn;
    [SerializeField]
    private Button companionBtn;

    private Color defaultColor;
    [SerializeField]
    private Color selectedPlayerColor;
    [SerializeField]
    private Color selectedCompanionColor;
    [SerializeField]
    private Image playerBadge;
    [SerializeField]
    private Image companionBadge;

    [SerializeField]
    private Text characterNameTx;
    [SerializeField]
    private GameObject unlockBtn;
    [SerializeField]
    private Text unlockCpTx;
    [SerializeField]
    private GameObject movieBtn;

    // Use this for initialization
    private void Start() {
        defaultColor = playerBtn.image.color;
        playerBadge.color = selectedPlayerColor;
        companionBadge.color = selectedCompanionColor;

        // キャラの生成
        string[,] list = CharacterManager.GetCharacterPathList();

        // Each row of the path list is one character, and column 0 is the resource path that gets
        // loaded.
        characters = new SkinStatusChanger[list.GetLength(0)];

        for (int i = 0; i < characters.Length; i++) {
            GameObject obj = Instantiate(Resources.Load<GameObject>(list[i, 0]), characterRow);
            obj.transform.localPosition = new Vector3(CHARA_SPACE_X * i, -100, -120);
            obj.transform.localScale = new Vector3(100, 100, 100);
            obj.transform.Rotate(12, 180, 0);

            characters[i] = obj.AddComponent<SkinStatusChanger>();
            characters[i].SetIsUnlock(DataManager.GetIsUnlockCharacter(i));
        }

        int index = CharacterManager.GetUnlockableSkinFirstIndex();
        // The picker opens on the first skin the player can unlock when CharacterManager returns
        // one (index >= 0). Otherwise it opens on the current player skin.
        selectedIndex = (index >= 0) ? index : DataManager.GetPlayerCharacterId();

        SetStatus();
        // The coroutine is started by name because TapDown and TapOff stop and restart it by the
        // same name, and a string-based stop only reaches coroutines that were started with a
        // string.
        StartCoroutine("AdjustCharacterRow");
    }

    public void OnFloorColor() {
        // Floor colour ids 0 and 1 swap with each other. Any value other than 0 becomes 0.
        if (DataManager.GetFloorColorId() == 0) {
            DataManager.SetFloorColorId(1);
        }
        else {
            DataManager.SetFloorColorId(0);
        }

        SetButtonStatus();
        uiController.NeedReload();
    }

    public void OnSelectPlayer() {
        DataManager.SetPlayerCharacterId(selectedIndex);
        SetStatus();
        uiController.NeedReload();
        AudioManager.Se(SeIndex.TapBtn);
        AnalyticsManager.LogSelectPlayerSkin(selectedIndex);
    }

    public void OnSelectCompanion() {
        DataManager.SetCompanionCharacterId(selectedIndex);
        SetStatus();
        uiController.NeedReload();
        AudioManager.Se(SeIndex.TapBtn);
        AnalyticsManager.LogSelectCompanionSkin(selectedIndex);
    }

    public void OnUnlock() {
        int cp = CharacterManager.GetUnlockCp(selectedIndex);
        // The skin is unlocked, and the points display refreshed, only when UseCatsPoint reports
        // success. Otherwise the overlay prompt and a blip sound are shown instead.
        if (DataManager.UseCatsPoint(cp)) {
            DataManager.UnlockCharacter(selectedIndex);
            uiController.UpdateCatsPoint();
            characters[selectedIndex].SetIsUnlock(true);
            SetStatus();
            AudioManager.Se(SeIndex.TapBtn);
            AnalyticsManager.LogUnlockSkin(selectedIndex);
        }
        else {
            OverlayUiController.Instance.Prompt(null);
            AudioManager.Se(SeIndex.Blip);
        }
    }

    public void OnMovie() {
        // The points display is refreshed through the callback handed to the ad manager, not here.
        AdManager.Instance.ShowReward(uiController.UpdateCatsPoint, AdManager.RewardType.CpNormalOffer);
    }

    private void SetButtonStatus() {
        // The ad button is shown only while a rewarded ad is ready. The check runs only when this
        // method runs, not every frame.
        movieBtn.SetActive(AdManager.Instance.GetIsReadyReward());

        bool isUnlock = DataManager.GetIsUnlockCharacter(selectedIndex);
        playerBtn.gameObject.SetActive(isUnlock);
        companionBtn.gameObject.SetActive(isUnlock);
        unlockBtn.SetActive(!isUnlock);

        if (!isUnlock) {
            // The unlock button blinks only when the current points cover the cost.
            if (DataManager.GetCurrentCp() >= CharacterManager.GetUnlockCp(selectedIndex)) {
                unlockBtn.GetComponent<ColorBlink>().Active();
            }
            else {
                unlockBtn.GetComponent<ColorBlink>().Disactive();
            }

            // With the "N0" format, a cost of 1500 shows as "1,500 CP" under a culture that groups
            // thousands with commas.
            unlockCpTx.text = CharacterManager.GetUnlockCp(selectedIndex).ToString("N0") + " CP";
        }
        else {
            if (selectedIndex == DataManager.GetPlayerCharacterId()) {
                playerBtn.GetComponentInChildren<Text>().text = LanguageData.GetText("Selected");
                playerBtn.image.color = selectedPlayerColor;
                // Disabling the button turns off its clicks, so tapping a skin that is already
                // selected does nothing.
                playerBtn.enabled = false;
            }
            else {
                playerBtn.GetComponentInChildren<Text>().text = LanguageData.GetText("Select\nPlayer");
                playerBtn.image.color = defaultColor;
                playerBtn.enabled = true;
            }

            if (selectedIndex == DataManager.GetCompanionCharacterId()) {
                companionBtn.GetComponentInChildren<Text>().text = LanguageData.GetText("Selected");
                companionBtn.image.color = selectedCompanionColor;
                companionBtn.enabled = false;
            }
            else {
                companionBtn.GetComponentInChildren<Text>().text = LanguageData.GetText("Select\nCompanion");
                companionBtn.image.color = defaultColor;
                companionBtn.enabled = true;
            }
        }
    }

    private void Update() {
        // Runs only with exactly one touch. CheckStatus runs on every frame of that touch, so the
        // selection changes while the row is still being dragged.
        if (Input.touchCount != 0 && Input.touchCount <= 1) {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began) {
                TapDown(t.position.x);
            }
            else if (t.phase == TouchPhase.Moved) {
                TapMove(t.position.x);
            }
            else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
                TapOff(t.position.x);
            }

            CheckStatus();
        }
    }

    private void TapDown(float mousePositionX) {
        // Drags count only when they start inside a vertical band around the row. For example, if
        // UiScreenHeight were 1280, the band would run from (640-160)/1280 = 0.375 to
        // (640+400)/1280 = 0.8125 of the screen height.
        float sY = (Input.mousePosition.y / Screen.height);

        float minSY = (ScreenData.UiScreenHeight / 2f - 160f) / ScreenData.UiScreenHeight;
        float maxSY = (ScreenData.UiScreenHeight / 2f + 400f) / ScreenData.UiScreenHeight;
        if (sY < minSY || sY > maxSY) {
            return;
        }

        isTap = true;
        tapX = mousePositionX;

        // This stops any easing still running so it doesn't fight the finger.
        StopCoroutine("AdjustCharacterRow");
    }

    private void TapMove(float mousePositionX) {
        if (!isTap) {
            return;
        }

        CalMoveX(mousePositionX);
    }

    private void TapOff(float mousePositionX) {
        if (!isTap) {
            return;
        }
        isTap = false;

        StartCoroutine("AdjustCharacterRow");
    }

    private IEnumerator AdjustCharacterRow() {
        float currentRowX = -characterRow.transform.localPosition.x;
        // Easing runs from where the row was left toward the negative x of the selected model, so
        // that model ends up centred. For model 3, the target row x is -300.
        float targetRowX = characters[selectedIndex].transform.localPosition.x;

        int count = 0;
        // The loop counts from 0 to 10, which is 11 frames, and the last frame sets the lerp
        // factor to exactly 1, so the row lands on the target.
        while (count <= 10) {
            characterRow.transform.localPosition = new Vector3(Mathf.Lerp(-currentRowX, -targetRowX, count / 10f), 0, 0);

            yield return null;
            count++;
        }
    }

    private void CheckStatus() {
        int currentIndex = CalSelectedIndex();

        if (currentIndex == selectedIndex) {
            return;
        }

        selectedIndex = currentIndex;

        SetStatus();
    }

    private void SetStatus() {
        for (int i = 0; i < characters.Length; i++) {
            bool isSelected = i == selectedIndex;
            if (isSelected) {
                characters[i].Selected();
            }
            else {
                characters[i].Unselected();
            }

            if (i == DataManager.GetPlayerCharacterId()) {
                // Each badge sits just beside its skin: the player badge 5 units left, the
                // companion badge 5 units right. It is raised to 300 when that skin is selected,
                // because a selected model is drawn at twice the size.
                playerBadge.transform.localPosition = new Vector3(characters[i].transform.localPosition.x - 5, isSelected ? 300 : 100, 0);
            }
            if (i == DataManager.GetCompanionCharacterId()) {
                companionBadge.transform.localPosition = new Vector3(characters[i].transform.localPosition.x + 5, isSelected ? 300 : 100, 0);
            }
        }

        SetButtonStatus();

        characterNameTx.text = CharacterManager.GetCharaName(selectedIndex);

        // The slide sound plays on every call, including the first one from Start and those after
        // the select and unlock buttons.
        AudioManager.Se(SeIndex.Slide);
    }

    /// <summary>
    /// 化け猫の位置から適応する化け猫のIndexを算出する ...
    /// </summary>
    private int CalSelectedIndex() {
        // This returns the first model whose x is greater than rowX - 50, which means the nearest
        // model once the row has moved past half of the 100-unit spacing. For a row x of -230,
        // rowX is 230, and the first model with 100i > 180 is i = 2. Dragging past the last model
        // leaves the default, the last index, and dragging right past the first gives 0.
        int index = characters.Length - 1;
        float rowX = -characterRow.transform.localPosition.x;

        for (int i = 0; i < characters.Length; i++) {
            if (rowX <= characters[i].transform.localPosition.x || rowX - 50 < characters[i].transform.localPosition.x) {
                index = i;
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// 化け猫の移動値(移動前の位置と現在の位置を比較した移動量)から化け猫の位置を算出する ...
    /// </summary>
    private void CalMoveX(float movePositionX) {
        float distance = movePositionX - tapX;
        // tapX is moved to the current finger position, so each Moved event adds only the change
        // since the previous one.
        tapX = movePositionX;

        characterRow.transform.localPosition = new Vector3(characterRow.transform.localPosition.x + distance, 0, 0);
    }
}
