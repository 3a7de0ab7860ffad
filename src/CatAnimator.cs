/*
 * Drives the Animator through one integer parameter set to the enum's ordinal, skipping repeated
 * requests. Awake starts from None, so the first request is always sent. The double-jump flip is a
 * separate coroutine that rotates the parent, and Goal turns the cat round after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatAnimator : MonoBehaviour
{
    /// <summary>
    /// Each member's ordinal is the value sent to "CatAnim", so reordering or inserting members
    /// changes what the Animator receives.
    /// </summary>
    private enum CatAnimation
    {
        Idle,
        Run,
        Jump,
        Down,
        WaitBoss,
        AppealBoss,
        Tired,
        Goal,
        BeInvincible,
        BeNormal,
        Wave,
        None
    }

    CatAnimation currentAnim;
    Animator animator;
    Transform rollParent;

    public bool IsAppeal { get { return currentAnim == CatAnimation.AppealBoss; } }
    public bool IsRunning { get { return currentAnim == CatAnimation.Run; } }
    public bool IsEndAnimation { get { return currentAnim == CatAnimation.Tired || currentAnim == CatAnimation.Goal; } }

    // Use this for initialization
    void Awake()
    {
        animator = GetComponent<Animator>();
        // The flip rotates the parent, so it does not overwrite the cat's own local rotation, such
        // as the 180° turn from TurnCam.
        rollParent = transform.parent;
        currentAnim = CatAnimation.None;
    }

    void Start()
    {
    }

    void CallAnim(CatAnimation anim)
    {
        // Calling Run every frame therefore sets the parameter only once.
        if (anim == currentAnim)
        {
            return;
        }

        currentAnim = anim;
        animator.SetInteger("CatAnim", (int)currentAnim);
    }

    public void Run()
    {
        CallAnim(CatAnimation.Run);
    }

    public void Jump()
    {
        CallAnim(CatAnimation.Jump);
    }

    public void Jump2()
    {
        StartCoroutine("Rolling");
    }

    IEnumerator Rolling()
    {
        // The first frame sets -350° and each later frame adds 10°, reaching 0° on the 36th frame,
        // which gives one full turn about x.
        int frame = 36;
        while(frame != 0)
        {
            frame--;
            rollParent.localRotation = Quaternion.Euler(frame * - 10,0,0);
            yield return null;
        }
        rollParent.localRotation = Quaternion.Euler(0, 0, 0);
    }

    public void WaitBoss()
    {
        CallAnim(CatAnimation.WaitBoss);
    }

    public void AppealBoss()
    {
        CallAnim(CatAnimation.AppealBoss);
    }

    public void Tired()
    {
        CallAnim(CatAnimation.Tired);
    }


    public void Goal()
    {
        CallAnim(CatAnimation.Goal);
        // After 1.5 s the cat's local yaw is set to 180°.
        Invoke("TurnCam", 1.5f);
    }

    public void BeInvincible() //点滅開始
    {
        CallAnim(CatAnimation.BeInvincible);
    }

    public void BeNormal() //元に戻る
    {
        CallAnim(CatAnimation.BeNormal);
    }

    void TurnCam()
    {
        transform.localRotation = Quaternion.Euler(0, 180, 0);
    }

    public void Wave()
    {
        CallAnim(CatAnimation.Wave);
    }

    public void Idle()
    {
        CallAnim(CatAnimation.Idle);
    }

    public void Down()
    {
        CallAnim(CatAnimation.Down);
    }

}
