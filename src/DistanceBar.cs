/*
 * Level progress bar: the labels show the current and next level, a filled image shows progress,
 * and at the goal the end block takes the bar's color.
 */
using UnityEngine;
using UnityEngine.UI;	//! using UI

public class DistanceBar : MonoBehaviour
{
    [SerializeField]
    Text leftTx;
    [SerializeField]
    Text rightTx;

    [SerializeField]
    Image currentBar;

    [SerializeField]
    Image rightBlock;


    // Use this for initialization
    void Start() {
        
    }

    public void SetStartLv(int lv)
    {
        leftTx.text = lv.ToString();
        rightTx.text = (lv+1).ToString();
    }

    /// <summary>
    /// The ratio becomes fillAmount, which Unity clamps to the range 0 to 1.
    /// </summary>
    public void SetCurrentPosRatio(float ratio) {
        currentBar.fillAmount = ratio;
    }

    public void Goal() {
        rightBlock.color = currentBar.color;
    }

}
