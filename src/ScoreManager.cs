/*
 * Holds one course run's cat counts and turns them into cats points, scaled by the current level.
 */
using UnityEngine;

public class ScoreManager
{
    int totalCompanionInCourse; //現在走ってるコースの総伴連れ猫数
    int companionScore; //現在の伴に連れた猫数
    int roadCount;
    int lastStandCats;

    public int TotalCompanionInCourse { get { return totalCompanionInCourse; } }
    public int CompanionScore { get { return companionScore; } }
    public int RoadCount { get { return roadCount; } set { roadCount = value; } }
    public int LastStandCats { get { return lastStandCats; } }

    public void SetTotalCats(int cats)
    {
        totalCompanionInCourse = cats;
    }

    public void SetLastStandCats(int cats)
    {
        lastStandCats = cats;
    }

    public void AddCompanion()
    {
        companionScore++;
    }

    public int CalCatsPoint()
    {
        // Only the last-stand cats are scaled and rounded up. At level 3 the ratio is 1.2, so 7
        // last-stand cats give ceil(8.4) = 9, and 4 companions bring the total to 13.
        return Mathf.CeilToInt(lastStandCats * GetLevelPointRatio()) + companionScore;
    }

    public float GetLevelPointRatio()
    {
        // Level 1 gives 1.0, and each further level adds 0.1. The 10f divisor makes this a float
        // division.
        return 1.0f + (DataManager.GetCurrentLv() - 1) / 10f;
    }
}
