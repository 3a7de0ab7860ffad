/*
 * Builds one square slice of the room from four copies of wallOrigin parented to this object. The
 * slice has a floor piece at y -12, side pieces at x ±18 turned 90° about z, and a ceiling piece
 * at y 18 flipped about x. Each piece slides to a random offset in [-12, 12] along its face.
 * SetGradationWall tints every piece with one color, while SetWall keeps the prefab's material.
 */
using UnityEngine;

public class CubeWall : MonoBehaviour
{
    [SerializeField]
    GameObject wallOrigin;

    public void SetGradationWall(Color color)
    {
        CreateColorWall(new Vector3(Random.Range(-12f, 12f), -12f, 0), Quaternion.Euler(0, 0, 0), color);
        CreateColorWall(new Vector3(18f, Random.Range(-12f, 12f), 0.01f), Quaternion.Euler(0, 0, 90), color);
        CreateColorWall(new Vector3(-18f, Random.Range(-12f, 12f), 0.01f), Quaternion.Euler(0, 0, -90), color);
        CreateColorWall(new Vector3(Random.Range(-12f, 12f), 18f, 0), Quaternion.Euler(180, 0, 0), color);
    }

    public void SetWall()
    {
        CreateWall(new Vector3(Random.Range(-12f, 12f), -12f, 0), Quaternion.Euler(0, 0, 0));
        CreateWall(new Vector3(18f, Random.Range(-12f, 12f), 0.01f), Quaternion.Euler(0, 0, 90));
        CreateWall(new Vector3(-18f, Random.Range(-12f, 12f), 0.01f), Quaternion.Euler(0, 0, -90));
        CreateWall(new Vector3(Random.Range(-12f, 12f), 18f, 0), Quaternion.Euler(180, 0, 0));
    }

    GameObject CreateColorWall(Vector3 localPos, Quaternion localQ, Color color)
    {
        GameObject obj = CreateWall(localPos, localQ);
        // Reading material gives this clone its own material instance, so the tint leaves the
        // other slices and the prefab unchanged.
        obj.GetComponent<Renderer>().material.color = color;
        return obj;
    }

    GameObject CreateWall(Vector3 localPos, Quaternion localQ)
    {
        // Positions and rotations are local, so the pieces move with the CubeWall object they
        // belong to.
        GameObject obj = Instantiate(wallOrigin, transform);
        obj.transform.localPosition = localPos;
        obj.transform.localRotation = localQ;
        return obj;
    }
}
