/*
 * Converts the screen edges into world coordinates on the z = 0 plane. The static constructor runs
 * on first access to any field, so Camera.main must exist by then.
 */
using UnityEngine;

public static class ScreenData
{
    public static float Top;
    public static float Bottom;
    public static float Right;
    public static float Left;

    public static float SafeRight;
    public static float SafeLeft;

    public static float OverTop;
    public static float UnderBottom;
    public static float OverRight;
    public static float OverLeft;

    public static float X_RatioByPx;

    public static float UiScreenHeight;

    public static float UiTapAreaBottomRatio;

    static ScreenData()
    {

        // Passing the camera's negated z as the depth projects the corner onto the z = 0 plane.
        Vector3 topRightPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, -Camera.main.transform.position.z));
        Top = topRightPos.y;
        // The Over and Under values lie 10 units beyond each edge.
        OverTop = Top + 10;
        Right = topRightPos.x;
        SafeRight = Right * 0.95f;
        OverRight = Right + 10;
        // Left mirrors Right, which matches the real left edge only when the camera is centred on
        // x = 0.
        Left = -topRightPos.x;
        SafeLeft = Left * 0.95f;
        OverLeft = Left - 10;
        Bottom = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, -Camera.main.transform.position.z)).y;
        UnderBottom = Bottom - 10;

        // Eight world units span the screen width, so on a 1080 px wide screen one pixel is about
        // 0.0074 units.
        X_RatioByPx = 8.0f / Screen.width;
    }
}
