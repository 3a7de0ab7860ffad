/*
 * Keeps the sound-effect, music and vibration toggle buttons in step with the flags stored in
 * DataManager, and forwards the rate, restore and ranking taps to their managers. Each toggle
 * handler flips its stored flag and then redraws all three buttons with SetSettingBtns, so the
 * labels and colours always follow DataManager rather than any state kept here. Every handler ends
 * with a tap sound.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settingのスクリプト ...
/// </summary>
public class SettingUi : MonoBehaviour {
    [SerializeField]
    private Button seBtn;
    [SerializeField]
    private Button bgmBtn;
    [SerializeField]
    private Button vibeBtn;
    [SerializeField]
    private GameObject restoreBtn;
    [SerializeField]
    private GameObject rankingBtn;

    private Color onColor;
    private Color offColor;

    // Use this for initialization
    private void Start() {
        restoreBtn.SetActive(false);
        rankingBtn.SetActive(false);
        // The enabled colour is read from the BGM button's colour in the scene before
        // SetSettingBtns runs, because that call may paint the button gray and the original colour
        // would be lost.
        onColor = bgmBtn.image.color;
        offColor = Color.gray;
        SetSettingBtns();
    }

    /// <summary>
    /// Each button needs a child named "ActiveTx" holding a Text, and its label and colour are set
    /// from the same flag.
    /// </summary>
    private void SetSettingBtns() {
        string onText = LanguageData.GetText("ON");
        string offText = LanguageData.GetText("OFF");
        bgmBtn.transform.Find("ActiveTx").GetComponent<Text>().text
            = DataManager.IsBgm ? onText : offText;
        bgmBtn.image.color = DataManager.IsBgm ? onColor : offColor;

        seBtn.transform.Find("ActiveTx").GetComponent<Text>().text
            = DataManager.IsSe ? onText : offText;
        seBtn.image.color = DataManager.IsSe ? onColor : offColor;

        vibeBtn.transform.Find("ActiveTx").GetComponent<Text>().text
            = DataManager.IsVibe ? onText : offText;
        vibeBtn.image.color = DataManager.IsVibe ? onColor : offColor;
    }

    public void OnSe() {
        DataManager.ToggleSettingEnabled(DataManager.Setting.Se);
        SetSettingBtns();
        AudioManager.Se(SeIndex.TapBtn);
    }

    public void OnBgm() {
        // The music is rechecked only after the flag is flipped, so playback follows the new
        // setting.
        DataManager.ToggleSettingEnabled(DataManager.Setting.Bgm);
        AudioManager.CheckBgm();
        SetSettingBtns();
        AudioManager.Se(SeIndex.TapBtn);
    }

    public void OnVibe() {
        DataManager.ToggleSettingEnabled(DataManager.Setting.Vibe);
        SetSettingBtns();
        // The vibration runs after the toggle, so turning the setting on gives a test buzz under
        // the new state.
        AudioManager.ShortVibe(0);
        AudioManager.Se(SeIndex.TapBtn);
    }

    public void OnRate() {
        talbelio.ReviewManager.OpenStore();
        AudioManager.Se(SeIndex.TapBtn);
    }

    public void OnRestore() {
        IapManager.Instance.RestoreButtonClick();
        AudioManager.Se(SeIndex.TapBtn);
    }

    public void OnRanking() {
        AchievementManager.ShowRanking();
        AudioManager.Se(SeIndex.TapBtn);
    }
}
