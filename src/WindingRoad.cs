/*
 * Builds a zigzag road from RoadBlocks. turnCount from 5 to 9 gives turnCount + 1 long blocks,
 * each 2 wide and 8 deep with cats at z 1, 3, 5 and 7. Between them sit 4-deep, 4-wide blocks
 * holding a barricade or one cat. The x offset shifts by one before and one after each joint, 2
 * per turn.
 */
using UnityEngine;

public class WindingRoad : Road
{
    [SerializeField]
    GameObject roadBlockOrigin;

    public override void Init(GameObject companionOrigin, GameObject[] trapOrigins, float posZ)
    {
        base.Init(companionOrigin, trapOrigins, posZ);

        // 全体の曲がる上限
        int turnCount = Random.Range(5, 10);

        int right = Random.Range(-3, 4);
        bool isLeft = false;
        for (int i = 0; i <= turnCount; i++)
        {
            float blockSizeZ = 8;

            GameObject block = InstantiateWithPosition(roadBlockOrigin, transform, right, 0, size);
            block.GetComponent<RoadBlock>().SetSize(2, blockSizeZ);
            // size sums block depths, so turnCount 5 gives 6 × 8 + 5 × 4 = 68.
            size += blockSizeZ;

            for (int j = 0; j <= 3; j++)
            {
                InstantiateWithPosition(companionOrigin, block.transform, 0, 0, j * 2 + 1);
                cats++;
            }

            // 最後はループから抜ける
            if (i == turnCount)
            {
                break;
            }

            // Near the edges the choice is forced back toward the middle: from 2 or more right
            // always decreases, from -2 or less always increases.
            isLeft = Random.value >= 0.5f;

            // 端へ行き過ぎたらフラグ逆
            if (right >= 2)
            {
                isLeft = false;
            }
            else if (right <= -2)
            {
                isLeft = true;
            }

            if (isLeft)
            {
                right++;
            }
            else
            {
                right--;
            }

            float miniBlockSizeZ = 4;
            GameObject miniBlock = InstantiateWithPosition(roadBlockOrigin, transform, right, 0, size);
            miniBlock.GetComponent<RoadBlock>().SetSize(4, miniBlockSizeZ);
            size += miniBlockSizeZ;
            // 小さい箇所だけついたてを出現させる
            if (Random.value > 0.5f && CourseLevelManager.GetIsBarricadeInWinding())
            {
                InstantiateWithPosition(trapOrigins[0], miniBlock.transform, 0, 0, 2);
            }
            else
            {
                InstantiateWithPosition(companionOrigin, miniBlock.transform, 0, 0, 2);
                cats++;
            }

            if (isLeft)
            {
                right++;
            }
            else
            {
                right--;
            }
        }
    }
}
