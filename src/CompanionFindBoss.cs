/*
 * A trigger that frees its companion when touched, hands it the entering Player, then plays a
 * break effect with vibration and a sound and destroys itself.
 */
using UnityEngine;

public class CompanionFindBoss : MonoBehaviour
{
    [SerializeField]
    Companion parent;
    [SerializeField]
    ParticleSystem breakFx;

    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        parent.FindBoss(other.GetComponent<Player>());
        // The effect is re-parented first so that it survives this object's Destroy.
        breakFx.gameObject.transform.SetParent(transform.parent);
        breakFx.Play();
        Destroy(gameObject);
        AudioManager.ShortVibe(0);
        AudioManager.Se(SeIndex.BreakJail);
    }
}
