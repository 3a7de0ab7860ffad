/*
 * Reads the finger each frame. A touch that begins in the bottom band, where the buttons lie, is
 * ignored. While the game is ready or showing its result a touch goes on to the next step; while
 * playing, a touch that began in play steers the player by its change of x and jumps on release.
 */
using UnityEngine;

/// <summary>
/// タッチを受け取ってゲームを操作するクラス
/// </summary>
public class TouchListener : GameBehaviour
{
    //! プレイ中に始まったタッチだけ操作に使う
    bool isSteering;
    float lastX;

    void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        Touch t = Input.GetTouch(0);
        if (t.phase == TouchPhase.Began)
        {
            TapDown(t.position);
        }
        else if (t.phase == TouchPhase.Moved)
        {
            TapMove(t.position.x);
        }
        else if (t.phase == TouchPhase.Ended)
        {
            TapOff();
        }
    }

    void TapDown(Vector2 pos)
    {
        isSteering = false;
        //! 下のボタンが並ぶ帯のタッチは無視する
        if (pos.y / Screen.height < ScreenData.UiTapAreaBottomRatio)
        {
            return;
        }

        if (gc.GameStatus.IsReady || gc.GameStatus.IsResult)
        {
            gc.TryNext();
        }
        else if (gc.GameStatus.IsPlaying)
        {
            isSteering = true;
            lastX = pos.x;
        }
    }

    void TapMove(float x)
    {
        if (!isSteering || !gc.GameStatus.IsPlaying)
        {
            return;
        }
        gc.Player.Move((x - lastX) * ScreenData.X_RatioByPx);
        lastX = x;
    }

    void TapOff()
    {
        if (!isSteering)
        {
            return;
        }
        isSteering = false;
        if (gc.GameStatus.IsPlaying)
        {
            gc.Player.Jump();
        }
    }
}
