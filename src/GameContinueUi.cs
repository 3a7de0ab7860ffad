/*
 * Three-second countdown shown when a continue is offered. If it runs out, it calls
 * GameController.Result and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameContinueUi : GameBehaviour
{
    [SerializeField]
    Text timeTx;

    float timeElapsed;

    public void Active()
    {
        timeElapsed = 0;
        timeTx.color = Color.white;
        gameObject.SetActive(true);
    }

    public void Disactive() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Update runs only while the object is active, and Active resets the clock. The text turns
    /// yellow below 2 s and red below 1 s; for example, at 1.5 s elapsed it shows 1.5 in yellow.
    /// </summary>
    private void Update()
    {
        timeElapsed += Time.deltaTime;
        var timeVal = 3 - timeElapsed;
        timeTx.text = timeVal.ToString("F1");
        if (timeVal < 1 && timeTx.color != Color.red) {
            timeTx.color = Color.red;
        } else if(timeVal >= 1 && timeVal < 2 && timeTx.color != Color.yellow) {
            timeTx.color = Color.yellow;
        }

        if (timeElapsed > 3) {
            GameController.Result();
            Disactive();
        }
    }
}
