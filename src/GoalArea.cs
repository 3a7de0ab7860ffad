/*
 * Forms a goal platform. Anything that collides with it becomes its child, and Escalate lifts it
 * with those children aboard.
 */
using UnityEngine;
using System.Collections;

public class GoalArea : Road
{
    bool isReady = false;

    public override void Init(GameObject companionOrigin, GameObject[] trapOrigins, float posZ)
    {
        base.Init(companionOrigin, trapOrigins, posZ);
        size = 0;
    }

    void OnCollisionEnter(Collision collision)
    {
        collision.gameObject.transform.SetParent(transform);
    }

    public void Escalate()
    {
        StartCoroutine("Escalating");
    }

    IEnumerator Escalating()
    {
        // 子のRigidody削除
        for (int i = 0; i < transform.childCount; i++)
        {
            // Destroy runs at the end of the frame, so the loop over children is unaffected;
            // without Rigidbodies the children move only with the parent transform.
            Rigidbody rb = transform.GetChild(i).GetComponent<Rigidbody>();
            if (rb == null)
            {
                continue;
            }
            Destroy(rb);
        }

        AudioManager.Se(SeIndex.Escalater);
        Rigidbody rb2 = GetComponent<Rigidbody>();
        int count = 0;
        while (count < 180)
        {
            // 0.2 per frame for 180 frames lifts it 36 units, with x forced to 0.
            rb2.MovePosition(new Vector3(0, transform.position.y + 0.2f, transform.position.z));
            yield return null;
            count++;
        }
    }
}
