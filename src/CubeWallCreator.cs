/*
 * Lays out the room around the course. SetRoom colors the shared materials, moves the end wall to
 * the goal distance and spawns a CubeWall slice every 4 units, shaded from the start color to the
 * end color. Update removes old slices as the player advances and, in speed rooms, pulses the room
 * material. SetGoal extends slices past the goal, and OnDisable restores the material color.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubeWallCreator : GameBehaviour
{
    [SerializeField]
    GameObject cubeWallOrigin;

    // 生成する際に使われる部屋の深さ
    int roomPosZ;

    // 生成する壁の深さの間隔
    const int WALL_Z = 4;

    // プレイヤーの位置座標がこの数値に達したら、古い箱を削除するための値
    int lastDeletePlayerPosZ;

    List<GameObject> walls;

    [SerializeField]
    GameObject roomGoalWall;

    bool isSetGoal = false;

    [SerializeField]
    Material roomUnlitMat;

    [SerializeField]
    Material footMat;

    bool isSpeedRoom = false;

    float redR = 0;
    Color defaultRoomColor = new Color(0, 0, 0);
    bool isToRed = true;

    void Start()
    {
    }

    // 部屋をランダムに作るためにgcから呼び出す
    public void SetRoom(bool isSpeed)
    {
        isSpeedRoom = isSpeed;
        Color start = DataManager.GetRoomStartColor();
        Color end = DataManager.GetRoomEndColor();

        if (!isSpeedRoom)
        {
            roomUnlitMat.color = end;
            // The floor is the end color brightened 10% per channel and capped at 1, e.g. end
            // (0.5, 0.95, 0.2) gives (0.55, 1, 0.22).
            footMat.SetColor("_Color", new Color(Mathf.Min(1, end.r * 1.1f), Mathf.Min(1, end.g * 1.1f), Mathf.Min(1, end.b * 1.1f)));
        }
        else
        {
            footMat.SetColor("_Color", new Color(1, 0, 0));
        }

        // ゴールまでの距離をゴールを設置する壁の深さとして利用
        roomPosZ = gc.CourseCreator.GetDistanceToGoal();

        SetDepthWall(roomPosZ);

        walls = new List<GameObject>();
        for (int z = -20; z < roomPosZ; z += WALL_Z)
        {
            // Lerp clamps the rate to [0, 1], so slices at negative z take the start color; with
            // roomPosZ 100 the slice at 40 is 40% of the way to the end.
            float rate = (float)z / roomPosZ;
            float red = Mathf.Lerp(start.r, end.r, rate);
            float green = Mathf.Lerp(start.g, end.g, rate);
            float blue = Mathf.Lerp(start.b, end.b, rate);

            CreateWall(z, new Color(red, green, blue));
        }

        lastDeletePlayerPosZ = 16;
    }

    void Update()
    {
        // Slices start at -20, 4 apart, so at player z 16 the four oldest (-20 to -8) go, and each
        // later 16 units removes four more; this depends on walls staying in ascending z, as
        // CreateWall adds them.
        if (lastDeletePlayerPosZ <= gc.Player.transform.position.z)
        {
            // 4つ分破壊
            for (int i = 0; i < WALL_Z; i++)
            {
                GameObject obj = walls[i];
                Destroy(obj);
            }
            // 4つ分削除
            walls.RemoveRange(0, WALL_Z);

            // 次の壊すz座標
            lastDeletePlayerPosZ += WALL_Z * WALL_Z;
        }

        if (!isSpeedRoom)
        {
            return;
        }
        // redR moves 0.01 per frame and slightly overshoots 0 and 1 before turning; Lerp clamps
        // it, so the color runs from black to pure red and back in about 200 frames.
        Color roomColor = new Color(
                    Mathf.Lerp(defaultRoomColor.r, 1, redR),
                    Mathf.Lerp(defaultRoomColor.g, 0, redR),
                    Mathf.Lerp(defaultRoomColor.b, 0, redR));

        roomUnlitMat.color = roomColor;
        if (isToRed)
        {
            redR += 0.01f;
            if (redR > 1)
            {
                isToRed = !isToRed;
            }
        }
        else
        {
            redR -= 0.01f;
            if (redR < 0)
            {
                isToRed = !isToRed;
            }
        }
    }

    public void SetGoal(float posZ)
    {
        isSetGoal = true;
        // The loop includes the end, so roomPosZ 100 with a goal at 100 adds 11 slices, at 100,
        // 104 … 140.
        posZ += 40;

        Color goalColor = DataManager.GetRoomEndColor();

        //現在のゴール地点から、最終ゴールへ壁を作る
        for (int z = roomPosZ; z <= posZ; z += WALL_Z)
        {
            CreateWall(z, goalColor);
        }

        // 天井の深さも調整する
        SetDepthWall(posZ);
    }


    void CreateWall(int posZ, Color color)
    {
        GameObject obj = Instantiate(cubeWallOrigin);
        walls.Add(obj);
        obj.transform.position = new Vector3(0, 0, posZ);
        if (!isSpeedRoom)
        {
            obj.GetComponent<CubeWall>().SetGradationWall(color);
        }
        else
        {
            // In a speed room the color is ignored and the prefab material is kept.
            obj.GetComponent<CubeWall>().SetWall();
        }
    }

    void SetDepthWall(float posZ)
    {
        roomGoalWall.transform.position = new Vector3(roomGoalWall.transform.position.x, roomGoalWall.transform.position.y, posZ);
    }

    public void SetSpeedRoom()
    {
        isSpeedRoom = true;
    }

    Color GetRoomColor()
    {
        // Id 0 gives gray with every channel 0.851; any other id gives Color32 (89, 103, 123)
        // converted to Color.
        int colorId = DataManager.GetFloorColorId();

        switch (colorId)
        {
            case 0:
                {
                    float rate = 0.8509804f;
                    return new Color(rate, rate, rate);
                }
            default:
                {
                    Color32 color32 = new Color32(89, 103, 123, 255);
                    return color32;
                }
        }
    }

    Color GetFloorColor()
    {
        if (isSpeedRoom)
        {
            return new Color(0.9f, 0.9f, 0.9f);
        }
        return new Color(0.4f, 0.4f, 0.4f);
    }

    /// <summary>
    /// SetRoom and Update write straight into the referenced material asset, so its color would
    /// otherwise keep the last value written.
    /// </summary>
    private void OnDisable()
    {
        // 元の色に戻す
        roomUnlitMat.color = defaultRoomColor;
    }
}
