/*
 * Shows a row of cube objects that break one at a time as a ratio falls, moving and playing a
 * particle burst at each broken cube; Active shows everything and the object starts hidden.
 */
using UnityEngine;

public class CatPowerIndicator : MonoBehaviour
{
    [SerializeField]
    GameObject[] cubes;
    [SerializeField]
    ParticleSystem breakFx;
    int activeCubeI;

    void Start()
    {
        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Disactive()
    {
        BreakIndicator(0);
    }

    public void Active()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < cubes.Length; i++)
        {
            cubes[i].SetActive(true);
        }
        activeCubeI = cubes.Length;
    }

    public void UpdateRatio(float ratio)
    {
        // The ratio becomes an index that grows as it drops, e.g. 0.35 gives ceil(6.5) = 7, so
        // cube 7 breaks; an unchanged index breaks nothing.
        int nextCubeI = Mathf.CeilToInt((1 - ratio) * 10);
        if (activeCubeI == nextCubeI || nextCubeI == cubes.Length)
        {
            return;
        }
        activeCubeI = nextCubeI;
        BreakIndicator(activeCubeI);
    }

    private void BreakIndicator(int i)
    {
        cubes[i].SetActive(false);
        breakFx.gameObject.transform.position = cubes[i].transform.position;
        breakFx.Play();
    }
}
