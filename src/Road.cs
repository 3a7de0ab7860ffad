/*
 * Base for road sections. Init places the section at (0, 0, posZ), and subclasses count spawned
 * cats and the length along z. InstantiateWithPosition clones under a parent and then activates
 * the clone, so templates may be inactive.
 */
using UnityEngine;

public class Road : MonoBehaviour
{
    protected int cats;

    protected float size;

    public virtual void Init(GameObject companionOrigin, GameObject[] trapOrigins, float posZ)
    {
        transform.position = new Vector3(0, 0, posZ);
    }

    public int GetSumCats()
    {
        return cats;
    }

    public float GetSize()
    {
        return size;
    }

    protected GameObject InstantiateWithPosition(GameObject origin, Transform parent, float localPosX, float localPosY, float localPosZ)
    {
        GameObject obj = Instantiate(origin, parent);
        obj.transform.localPosition = new Vector3(localPosX, localPosY, localPosZ);
        obj.SetActive(true);
        return obj;
    }
}
