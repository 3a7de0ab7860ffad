/*
 * Push hands a kinematic piece over to physics and knocks it away, and Update destroys the piece
 * once it has sunk below y = -8.
 */
using UnityEngine;

public class BlokenBehaviour : RigidBodyBehaviour
{
    public BlokenBehaviour() { }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //沈んだら　消す
        if (transform.position.y < -8)
        {
            Destroy(gameObject);
        }
    }

    public void Push(float x, float y, float z)
    {
        rb.isKinematic = false;
        rb.useGravity = true;
        rb.constraints = RigidbodyConstraints.None;
        rb.AddForce(new Vector3(x, y, z), ForceMode.Impulse);
        // Knocked Ground pieces move to the NoPhysics layer and play their particles, while other
        // pieces use OnlyGround.
        if (tag == "Ground")
        {
            gameObject.layer = LayerMask.NameToLayer("NoPhysics");
            GetComponent<ParticleSystem>().Play();
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("OnlyGround");
        }

        // Removing Barricade stops its hop forces from acting on the knocked piece.
        if (GetComponent<Barricade>() != null)
        {
            Destroy(GetComponent<Barricade>());
        }
    }
}
