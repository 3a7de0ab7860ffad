/*
 * Builds a 30-unit single-file road at a random whole x from -3 to 3, with a cat every 3 units.
 * One roll adds a truck at z 5 when above 0.9, or else two barricades at 10.5 and 19.5 when above
 * 0.7, each only if allowed. With a truck, the cat at 27 is left out.
 */
using UnityEngine;

public class NarrowRoad : Road
{
    public override void Init(GameObject companionOrigin, GameObject[] trapOrigins, float posZ)
    {
        transform.position = new Vector3(Random.Range(-3, 4), 0, posZ);
        size = 30;

        float rand = Random.value;
        bool isTruck = false;
        if (rand > 0.9f && CourseLevelManager.GetIsTruckInNarrow())
        {
            InstantiateWithPosition(trapOrigins[1], transform, 0, 0, 5f);
            isTruck = true;
        }
        else if (rand > 0.7f && CourseLevelManager.GetIsBarricadeInNarrow())
        {
            InstantiateWithPosition(trapOrigins[0], transform, 0, 0, 10.5f);
            InstantiateWithPosition(trapOrigins[0], transform, 0, 0, 19.5f);
        }

        for (int z = 0; z <= size; z += 3)
        {
            if (isTruck && z == 27)
            {
                continue;
            }
            InstantiateWithPosition(companionOrigin, transform, 0, 0, z);
            cats++;
        }
    }
}
