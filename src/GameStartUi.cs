/*
 * Start/ready panel showing the player's stored cats point total. An icon blinks while an
 * unlockable skin exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStartUi : MonoBehaviour
{
    [SerializeField]
    CountUpText cpTx;
    
    [SerializeField]
    ColorBlink lockableIcon;

    //! Use this for initialization
    void Start() {
        UpdateIconBlink();
    }

    //! ポイントを初期化して非表示にする
    public void Init() {
        // Init and ShowReady set the counter with Init, while ShowResult animates it with CountUp
        // to the stored value.
        cpTx.Init(DataManager.GetCurrentCp());
        Hide();
    }

    public void ShowReady()
    {
        gameObject.SetActive(true);
        cpTx.Init(DataManager.GetCurrentCp());
    }

    //! ゲームリザルト表示
    public void ShowResult()
    {
        gameObject.SetActive(true);
        UpdateCatsPoint();
        UpdateIconBlink();
    }

    public void UpdateCatsPoint() {
        // The coroutine runs on this component, so it stops if this GameObject is deactivated
        // midway.
        StartCoroutine(cpTx.CountUp(DataManager.GetCurrentCp(), 40));
    }

    void UpdateIconBlink(){
        if (CharacterManager.CheckIsThereUnlockableSkin()) {
            lockableIcon.Active();
        } else {
            lockableIcon.Disactive();
        }
    }

    //! 非表示
    public void Hide() {
        gameObject.SetActive(false);
    }
}
