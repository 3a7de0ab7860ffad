/*
 * Places the wall at x -16, y -10, depth posZ; DownWall lowers it from y 40 to -10 by 0.1 per
 * frame, about 500 frames.
 */
using UnityEngine;
using System.Collections;

public class RoomGoalWall : MonoBehaviour
{
    public void Init(float posZ)
    {
        SetPos(-16, -10, posZ);
    }

    IEnumerator DownWall(float posZ)
    {
        float posY = 40;
        while (posY > -10)
        {
            SetPos(-16, posY, posZ);
            yield return null;

            posY -= 0.1f;
        }

        posY = -10;
        SetPos(-16, posY, posZ);
    }

    void SetPos(float x, float y, float z)
    {
        transform.position = new Vector3(x, y, z);
    }
}
