/*
 * Static per-level course settings. Init converts the saved level into a course number by counting
 * the LEVEL_CHANGER thresholds it exceeds, and sets the shared forward speed. Most getters then
 * map that stored number to the goal distance, the range of road types, and which barricades and
 * trucks appear. Init must therefore run before they are read.
 */
using UnityEngine;

public static class CourseLevelManager
{
    static float speed;
    public static float Speed { get { return speed; } }
    const int MAX_COURSE_NO = 14;
    static readonly int[] LEVEL_CHANGER = new int[] { 0, 2, 4, 6, 8, 11, 15, 19, 22, 25, 27, 32, 35, 38, 40 };
    static int availableCourseNo;

    public static void Init()
    {
        int currentLv = DataManager.GetCurrentLv();
        // This stops at the first threshold not exceeded. For example, level 10 exceeds 8 but not
        // 11, so the course number is 4.
        for (int i = 0; i < LEVEL_CHANGER.Length; i++)
        {
            if (currentLv > LEVEL_CHANGER[i])
            {
                availableCourseNo = i;
            }
            else
            {
                break;
            }
        }
        if (GetIsHighSpeedCourse())
        {
            // High-speed levels run at 16 instead of 12.
            speed = 16;
        }
        else
        {
            speed = 12;
        }
    }

    public static int GetGoalMinPosZ()
    {
        if (availableCourseNo < 2)
        {
            return 200;
        }
        else if (availableCourseNo < 5)
        {
            return 300;
        }
        else if (availableCourseNo < 8)
        {
            return 400;
        }
        else
        {
            return 500;
        }
    }

    public static bool GetIsHighSpeedCourse()
    {
        // Every level divisible by 5 is a high-speed course.
        return (DataManager.GetCurrentLv() % 5 == 0);
    }

    public static int GetAvailableRoadType()
    {
        CourseCreator.RoadType roadType = CourseCreator.RoadType.Flat;
        // The result is one past the highest allowed road type, to serve as an exclusive random
        // bound. For example, course 5 matches only the Winding range, so it returns 3: Flat,
        // Narrow and Winding.
        if ((availableCourseNo >= 6 && availableCourseNo <= 9) || availableCourseNo >= MAX_COURSE_NO)
        {
            roadType = CourseCreator.RoadType.Gate;
        }
        else if ((availableCourseNo >= 4 && availableCourseNo <= 9) || availableCourseNo >= (MAX_COURSE_NO - 1))
        {
            roadType = CourseCreator.RoadType.Winding;
        }
        else if ((availableCourseNo >= 2 && availableCourseNo <= 9) || availableCourseNo >= (MAX_COURSE_NO - 2))
        {
            roadType = CourseCreator.RoadType.Narrow;
        }
        return (int)roadType + 1;
    }

    public static bool GetIsInvincibleDrink()
    {
        return (availableCourseNo >= 1);
    }

    public static bool GetIsBarricade()
    {
        return (availableCourseNo >= 1);
    }

    public static bool GetIsTwoBarricade()
    {
        return (availableCourseNo >= 3);
    }

    public static bool GetIsAllBarricade()
    {
        return ((availableCourseNo >= 8 && availableCourseNo <= 9) || (availableCourseNo >= 11));
    }

    public static bool GetIsBarricadeInNarrow()
    {
        return (availableCourseNo >= 4);
    }

    public static bool GetIsBarricadeInWinding()
    {
        return (availableCourseNo >= 6);
    }

    public static bool GetIsJumpBarricade()
    {
        // Jump barricades appear only above course 9, and then on about half the calls.
        if (availableCourseNo <= 9)
        {
            return false;
        }

        if (Random.value > 0.5f)
        {
            return true;
        }

        return false;
    }

    public static bool GetIsTruck()
    {
        return ((availableCourseNo >= 2 && availableCourseNo <= 7) || (availableCourseNo >= 9));
    }

    public static bool GetIsTruckInNarrow()
    {
        return (availableCourseNo >= 7);
    }
}
