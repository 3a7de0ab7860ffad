/*
 * Remembers the camera's starting position and, on each FollowPlayer call, shifts only its z by
 * the player's z.
 */
using UnityEngine;

public class GameCamera : GameBehaviour
{

    float posX;
    float posY;
    float posZ;

    void Start()
    {
        posX = transform.position.x;
        posY = transform.position.y;
        posZ = transform.position.z;
    }

    public void FollowPlayer()
    {
        transform.position = new Vector3(posX, posY, posZ + gc.Player.transform.position.z);
    }
}
