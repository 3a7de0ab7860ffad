/*
 * Builds the course from road prefabs laid end to end along z and recycles them as play advances.
 * Start lays four roads from z = -100. Update destroys the first road once this object is more
 * than 10 units past its end, and CreateCourse appends another. Once a goal road is placed, no
 * more roads are made. Each road receives the hidden companion template and the trap prefabs, and
 * the cats it places are added to a running total for scoring.
 */
using System.Collections.Generic;
using UnityEngine;

public class CourseCreator : GameBehaviour
{
    public enum RoadType
    {
        Flat,
        Narrow,
        Winding,
        Gate,
        Goal,
        None
    }
    int lastRoadType;
    bool isSetGoal;
    int lastSetInvincibleDrinkPos;

    [SerializeField]
    GameObject[] roadOrigins;
    List<Road> roads;
    float setCoursePosZ;
    int createdCats;
    [SerializeField]
    GameObject[] trapOrigins;
    [SerializeField]
    GameObject companionOrigin;

    void Awake()
    {
        // The companion prefab is cloned into a scene template with the chosen character model
        // inside it, then hidden so that only roads' copies appear.
        companionOrigin = Instantiate(companionOrigin);
        GameObject originCat = Instantiate<GameObject>(Resources.Load<GameObject>(CharacterManager.GetCompanionPath()), companionOrigin.transform);
        originCat.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        originCat.transform.localPosition = new Vector3(0, 0, 0);
        companionOrigin.SetActive(false);
    }

    void Start()
    {
        createdCats = 0;
        roads = new List<Road>();
        setCoursePosZ = -100;
        for (int i = 0; i < 4; i++)
        {
            CreateCourse();
        }
    }

    void Update()
    {
        if (roads.Count == 0 || isSetGoal)
        {
            return;
        }

        if (transform.position.z > roads[0].transform.position.z + roads[0].GetSize() + 10)
        {
            LoadCourse();
        }
    }

    void LoadCourse()
    {
        GameObject road = roads[0].gameObject;
        Destroy(road);
        roads.RemoveAt(0);
        CreateCourse();
    }

    void CreateCourse()
    {
        if (isSetGoal)
        {
            return;
        }
        // The first two roads and every road after a non-flat one are Flat, so special roads never
        // touch each other and the goal always follows a flat road.
        if (gc.ScoreManager.RoadCount < 2 || lastRoadType != (int)RoadType.Flat)
        {
            lastRoadType = (int)RoadType.Flat;
        }
        else if (setCoursePosZ >= CourseLevelManager.GetGoalMinPosZ())
        {
            lastRoadType = (int)RoadType.Goal;
            isSetGoal = true;
            gc.RoomCreator.SetGoal(setCoursePosZ);
        }
        else
        {
            // The upper bound is exclusive, e.g. 4 allows types 0 to 3, from Flat through Gate.
            lastRoadType = Random.Range(0, CourseLevelManager.GetAvailableRoadType());
        }
        GameObject originRoad = Instantiate<GameObject>(roadOrigins[lastRoadType]);
        Road road = originRoad.GetComponent<Road>();
        road.Init(companionOrigin, trapOrigins, setCoursePosZ);

        createdCats += road.GetSumCats();

        if (lastRoadType == (int)RoadType.Flat && CourseLevelManager.GetIsInvincibleDrink())
        {
            // The first drink appears on a flat road once 40% of the goal distance is reached. For
            // example, with a goal at 300 that is from z = 120 onward.
            bool isFarway = (setCoursePosZ / GetDistanceToGoal() >= 0.4f && lastSetInvincibleDrinkPos == 0);
            // After that, a flat road at least 160 units past the last drink gets one with a 50%
            // chance.
            bool isCluster = (setCoursePosZ - lastSetInvincibleDrinkPos >= 160 && Random.value > 0.5f);
            if (isFarway || isCluster)
            {
                GameObject drink = Instantiate<GameObject>(trapOrigins[2]);
                drink.transform.SetParent(road.transform);
                // Integer ranges: x is -1 or 0, and z is 20 to 79 within the road.
                drink.transform.localPosition = new Vector3(Random.Range(-1, 1), 0, Random.Range(20, 80));
                lastSetInvincibleDrinkPos = (int)setCoursePosZ;
            }
        }

        // setCoursePosZ always marks the end of the last road laid, where the next road starts.
        setCoursePosZ += road.GetSize();
        road.name = "road:" + gc.ScoreManager.RoadCount;
        roads.Add(road);
        gc.ScoreManager.RoadCount++;
    }

    public int GetSumCreatedCats()
    {
        return createdCats;
    }

    public int GetDistanceToGoal()
    {
        if (isSetGoal) {
            // Once the goal is set, the distance is where the goal road starts, not the level
            // minimum.
            return (int)setCoursePosZ;
        }
        return CourseLevelManager.GetGoalMinPosZ();
    }

    public int CountLastStandCats()
    {
        Companion[] companions = GameObject.FindWithTag("Goal").transform.GetComponentsInChildren<Companion>();

        int count = 0;
        for (int i = 0; i < companions.Length; i++)
        {
            // Only companions under the Goal object that are still above y = -0.5 count as
            // standing.
            if (companions[i].transform.position.y > -0.5f)
            {
                count++;
            }
        }
        return count;
    }

    public void EscalateGoal()
    {
        GameObject.FindWithTag("Goal").GetComponent<GoalArea>().Escalate();
    }

}
