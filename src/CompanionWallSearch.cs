/*
 * A trigger child that passes Ground or Trap colliders to its companion's FindWall.
 */
using UnityEngine;

public class CompanionWallSearch : MonoBehaviour
{
    [SerializeField]
    Companion parent;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Ground" || other.gameObject.tag == "Trap")
        {
            parent.FindWall(other.gameObject);
        }
    }
}
