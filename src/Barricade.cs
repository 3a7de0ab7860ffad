/*
 * On jump-type courses the barricade makes small hops while the player approaches, and makes one
 * big leap when the player is close in front and airborne. It destroys itself on touching a raised
 * Ground object.
 */
using UnityEngine;

public class Barricade : Gimmick
{
    GameObject player;
    bool isJumpType;
    bool isJump;
    int idleCount;

    public Barricade(){ }

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        isJumpType = CourseLevelManager.GetIsJumpBarricade();
        if (isJumpType)
        {
            // Renderer.material gives this object its own material copy, so the 0.03 offset
            // changes only this barricade's texture.
            Material mat = GetComponentInChildren<Renderer>().material;
            mat.mainTextureOffset = new Vector2(0.03f, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isJumpType)
        {
            float diffZ = transform.position.z - player.transform.position.z;
            // A positive diffZ means the barricade is still ahead of the player. isJump is never
            // reset here, so the 48-unit leap fires only once.
            if (diffZ < 4.0f && diffZ > 0 && !isJump && player.transform.position.y > 1.0f)
            {
                isJump = true;
                rb.AddForce(Vector3.up * 40f * 1.2f, ForceMode.Impulse);
            }
            else if (diffZ < 60.0f && diffZ > -4)
            {
                if (transform.position.y <= 0.1f)
                {
                    // The hop impulse of 10 fires only when the count is 0 on the ground. The
                    // count advances only on grounded frames: after 30 such frames it wraps to 0,
                    // and the next grounded frame hops again.
                    if (idleCount == 0)
                    {
                        rb.AddForce(Vector3.up * 40f * 0.25f, ForceMode.Impulse);
                    }
                    idleCount++;
                    if (idleCount > 30)
                    {
                        idleCount = 0;
                    }
                }
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            if (collision.transform.position.y > 1.0f)
            {
                Destroy(gameObject);
            }
        }
    }

}
