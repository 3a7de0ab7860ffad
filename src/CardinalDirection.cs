/*
 * Fixed 2D direction vectors for the four axis directions and the four diagonals.
 */
using UnityEngine;

//! 基数方向を示すベクタ定数を定義
class CardinalDirection {
    public static readonly Vector2 Up = new Vector2(0.0f, 1.0f);
    public static readonly Vector2 Down = new Vector2(0.0f, -1.0f);
    public static readonly Vector2 Right = new Vector2(1.0f, 0.0f);
    public static readonly Vector2 Left = new Vector2(-1.0f, 0.0f);

    /// <summary>
    /// The diagonals are not normalized: their length is about 1.414, so movement scaled by them is
    /// faster than movement along the axes.
    /// </summary>
    public static readonly Vector2 UpRight  = new Vector2(1.0f, 1.0f);
    public static readonly Vector2 UpLeft   = new Vector2(-1.0f, 1.0f);
    public static readonly Vector2 DownRight = new Vector2(1.0f, -1.0f);
    public static readonly Vector2 DownLeft = new Vector2(-1.0f, -1.0f);
}
