/*
 * At Start, fills the BoxCollider area with 2-unit floor tiles. SetSize sets the area's width and
 * depth, spanning local z from 0. When a caller resizes right after instantiating, as WindingRoad
 * does, Start runs later and tiles the new size.
 */
using UnityEngine;

// 道を生成する際の最小単位
public class RoadBlock : MonoBehaviour
{
    [SerializeField]
    GameObject footOrigin;

    [SerializeField]
    GameObject dummyFoot;

    [SerializeField]
    GameObject largeDummy;

    void Start()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        // Width 2 gives half 1 and a single tile at x -1; width 4 gives tiles at -2 and 0.
        int half = Mathf.RoundToInt(box.size.x / 2);

        for (int z = 0; z < box.size.z; z += 2)
        {
            for (int x = -half; x < half; x += 2)
            {
                GameObject obj;
                bool isChange = false;
                if (dummyFoot != null && z > 0)
                {
                    if (z == 98)
                    {
                        obj = dummyFoot;
                    }
                    else
                    {
                        obj = largeDummy;
                    }
                    isChange = true;
                }
                else
                {
                    obj = footOrigin;
                }

                obj = Instantiate(obj, transform);
                obj.transform.localPosition = new Vector3(x, 0, z);
                // After a large dummy the row ends and z jumps 6 more, so rows fall at 2, 10, 18 …
                // 98, where dummyFoot fills the whole row.
                if (isChange && z != 98)
                {
                    x = half;
                    z += 6;
                }
            }
        }
    }

    void Update()
    {
    }

    public void SetSize(float x, float z)
    {
        BoxCollider box = GetComponent<BoxCollider>();
        box.size = new Vector3(x, box.size.y, z);
        box.center = new Vector3(0, box.center.y, z / 2);
    }
}
