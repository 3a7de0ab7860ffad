/*
 * Fills one 100-unit straight road. A zigzag line of cats is placed every 5 units, trucks may be
 * placed in step with the cat rows, and barricades are added on a second pass, each kind gated by
 * CourseLevelManager flags. A road with negative posZ stays empty. At posZ 0, cats and barricades
 * start at 25.
 */
using UnityEngine;

public class FlatRoad : Road
{
    public override void Init(GameObject companionOrigin, GameObject[] trapOrigins, float posZ)
    {
        base.Init(companionOrigin, trapOrigins, posZ);
        size = 100;

        //再開用の道は何も生成しない
        if (posZ < 0)
        {
            return;
        }

        // 猫のリスト生成
        //------------------------------------------------------------------

        // 猫の配置開始地点
        int catStartPosZ = posZ.Equals(0) ? 25 : 5;
        // Integer Random.Range excludes the maximum, so the line starts at a whole x from -3 to 3.
        float moveX = Random.Range(-3, 4);

        // このz座標を超えたときは生成しないようにする(ゲートの前では生成しない)
        int outZ = 0;
        for (int z = catStartPosZ; z <= size - 5; z += 5)
        {
            InstantiateWithPosition(companionOrigin, transform, moveX, 0, z);
            cats++;

            // About a third of rows drift 2 right, a third 2 left, the rest go straight; the
            // result is clamped to ±3, so 3 + 2 gives 3.
            float randX = Random.value;
            if (randX < 0.33f)
            {
                moveX += 2;
            }
            else if (randX < 0.66f)
            {
                moveX -= 2;
            }
            float limit = 3;
            if (moveX > limit)
            {
                moveX = limit;
            }
            else if (moveX < -limit)
            {
                moveX = -limit;
            }

            // トラックの配置
            //------------------------------------------------------------------
            {
                if (!CourseLevelManager.GetIsTruck())
                {
                    continue;
                }
                // トラックをゲート付近に設置しない
                if (z > 70 || outZ > z)
                {
                    continue;
                }
                if (Random.value < 0.5f)
                {
                    continue;
                }
                // A truck blocks more trucks until z + 25, so after one at row 30 the next can
                // come at row 55 at the earliest, never past row 70.
                outZ = z + 20 + 5;
                // 10% of truck rolls put a pair at x ±3, 45% one at +3 and 45% one at -3, half a
                // row ahead of the cat.
                float zRand = Random.value;
                if (zRand < 0.1f)
                {
                    InstantiateWithPosition(trapOrigins[1], transform, 3, 0, z + 2.5f);
                    InstantiateWithPosition(trapOrigins[1], transform, -3, 0, z + 2.5f);
                }
                else if (zRand < 0.55f)
                {
                    InstantiateWithPosition(trapOrigins[1], transform, 3, 0, z + 2.5f);
                }
                else
                {
                    InstantiateWithPosition(trapOrigins[1], transform, -3, 0, z + 2.5f);
                }
            }
        }

        // ついたての生成
        //--------------------------------------------------------------
        if (!CourseLevelManager.GetIsBarricade())
        {
            return;
        }
        catStartPosZ = posZ.Equals(0) ? 25 : 0;
        // Each row from the start to 95 gets barricades about half the time.
        for (int z = catStartPosZ; z <= 95; z += 5)
        {
            // ついたてをランダムに生成する
            if (Random.value > 0.5f)
            {
                continue;
            }

            // Above 0.95 with the flag set, a full row at x -3, -1, 1, 3; without the flag it
            // still passes 0.8 and tries the pair, one at a whole x in -3..-1 and one in 1..3;
            // otherwise one at -3..3.
            float rand = Random.value;
            float posBarricadeZ = z + 2.5f;
            //--------------------------------------------------------------
            // 内側ついたて生成
            //--------------------------------------------------------------
            if (rand > 0.95f && CourseLevelManager.GetIsAllBarricade())
            {
                for (int i = -3; i <= 3; i += 2)
                {
                    InstantiateWithPosition(trapOrigins[0], transform, i, 0, posBarricadeZ);
                }
            }
            //--------------------------------------------------------------
            // 左右ついたてを生成
            //--------------------------------------------------------------
            else if (rand > 0.8f && CourseLevelManager.GetIsTwoBarricade())
            {
                InstantiateWithPosition(trapOrigins[0], transform, Random.Range(-3, 0), 0,
                    posBarricadeZ);

                InstantiateWithPosition(trapOrigins[0], transform, Random.Range(1, 4), 0,
                    posBarricadeZ);
            }
            //--------------------------------------------------------------
            // ランダムな位置についたてを生成
            //--------------------------------------------------------------
            else
            {
                InstantiateWithPosition(trapOrigins[0], transform, Random.Range(-3, 4), 0, posBarricadeZ);
            }
        }
    }
}
