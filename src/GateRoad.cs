/*
 * Builds a 20-unit gate section at a random whole x from -3 to 3, with a cat every 2 units (11 in
 * all). Two gate halves start open at ±20. When the gate is under 100 units ahead of the player,
 * Update starts RockGate once, which slides the halves in to ±2. Once the player is 2 units past
 * the gate, every gate renderer switches to transMat, also once.
 */
using System.Collections;
using UnityEngine;

public class GateRoad : Road
{
    // 通ったら色を薄くするため、取得してちょっと透明にする
    [SerializeField]
    Material transMat;

    [SerializeField]
    Renderer[] gates;

    bool isTransparent = false;

    [SerializeField]
    GameObject gateR;

    [SerializeField]
    GameObject gateL;

    Transform player;

    bool isStartRock = false;

    public override void Init(GameObject companionOrigin, GameObject[] trapOrigins, float posZ)
    {
        transform.position = new Vector3(Random.Range(-3, 4), 0, posZ);
        size = 20;

        for (int z = 0; z <= 20; z += 2)
        {
            InstantiateWithPosition(companionOrigin, transform, 0, 0, z);
            cats++;
        }

        SetGate(20);
        player = GameObject.FindWithTag("Player").transform;
    }

    void Update()
    {
        if (transform.position.z - player.position.z < 100
            && !isStartRock)
        {
            isStartRock = true;
            StartCoroutine("RockGate");
        }
        else if (transform.position.z + 2 <= player.position.z
               && !isTransparent)
         {
            isTransparent = true;
            for (int i = 0; i < gates.Length; i++)
            {
                gates[i].material = transMat;
            }
        }
    }

    // 門がプレイヤーから見えないギリギリまで近づいて、接近して行くのを演出する
    IEnumerator RockGate()
    {
        // At 0.045 per frame the halves take about 400 frames to close from 20 to 2, then snap to
        // exactly 2.
        float startPosX = 20;
        AudioManager.Se(SeIndex.Escalater);
        while (startPosX > 2)
        {
            SetGate(startPosX);
            yield return null;
            startPosX -= 0.045f;
        }
        startPosX = 2;
        SetGate(startPosX);
    }

    void SetGate(float x)
    {
        gateR.transform.localPosition = new Vector3(x, 0, 0);
        gateL.transform.localPosition = new Vector3(-x, 0, 0);
    }
}
