/*
 * Result panel that counts up three figures in turn from a ScoreManager: companions freed, the
 * last-stand count with its level multiplier, and the points earned. Each yield on a CountUp
 * enumerator runs it as a nested coroutine and waits for it to finish. A short pause follows
 * before the next figure starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;	//! using UI

//! ゲームリザルトと結果を表示するクラス
public class GameResultUi : MonoBehaviour
{

    //***** SerializeField *****//
    [SerializeField]
    CountUpText freeCatsTx;

    [SerializeField]
    CountUpText saveCatsTx;

    [SerializeField]
    CountUpText catsPtTx;

    // Use this for initialization
    void Start() {
        //! ポイントを0に初期化しておく
        freeCatsTx.Init(0);
        saveCatsTx.Init(0);
        catsPtTx.Init(0);

        gameObject.SetActive(false);
    }

    #region Coroutine
    //! 結果ポイントをカウントアップさせるコルーチン
    public IEnumerator ShowResultPoint(ScoreManager scoreManager) {
        //! 解放した猫
        yield return freeCatsTx.CountUp(scoreManager.CompanionScore, 20, scoreManager.TotalCompanionInCourse > 0 ? "/" + scoreManager.TotalCompanionInCourse : null);
        yield return new WaitForSeconds(0.1f);

        //! 救った猫
        var lastStandCats = scoreManager.LastStandCats;
        // The multiplier appears only when at least one cat stood last. It is formatted with one
        // decimal inside a smaller rich-text size tag, for example " (x1.5)".
        yield return saveCatsTx.CountUp(lastStandCats, 20, lastStandCats > 0 ? "<size=34> (x" + scoreManager.GetLevelPointRatio().ToString("F1") + ")</size>" : null);
        yield return new WaitForSeconds(0.1f);

        //! 得点
        yield return catsPtTx.CountUp(scoreManager.CalCatsPoint(), 20);
        yield return new WaitForSeconds(0.2f);
    }
    #endregion

}
