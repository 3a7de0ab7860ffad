/*
 * Base for physics objects. Awake caches the Rigidbody before calling Init, so overrides can use
 * rb. Pausing stores the velocities and makes the body kinematic. Resuming re-adds them as
 * velocity changes, independent of mass.
 */
using UnityEngine;

public class RigidBodyBehaviour : GameBehaviour
{
    protected Rigidbody rb;

    protected Vector3 savedVelocity;

    protected Vector3 savedAngularVelocity;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        Init();
    }

    protected virtual void Init()
    {
    }

    public virtual void OnPauseGame()
    {
        savedVelocity = rb.velocity;
        savedAngularVelocity = rb.angularVelocity;
        rb.isKinematic = true;
    }

    public virtual void OnResumeGame()
    {
        rb.isKinematic = false;
        rb.AddForce(savedVelocity, ForceMode.VelocityChange);
        rb.AddTorque(savedAngularVelocity, ForceMode.VelocityChange);
    }
}
