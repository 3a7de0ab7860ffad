using UnityEngine;

public class Gimmick : RigidBodyBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void Hit(Player player)
    {

    }
}
