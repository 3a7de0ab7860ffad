/*
 * Holds whether the player is normal or invincible and times invincibility. Update, which must run
 * every frame for the timer to count, adds seconds while invincible and at 12 calls the
 * controller's BecomeNormal.
 */
using UnityEngine;

public class PlayerStatus
{
    public enum Status
    {
        Normal,
        Invincible,

        None,
    }
    Status currentStatus;

    GameController gameController;

    public PlayerStatus(GameController _gc)
    {
        Normal();
        gameController = _gc;
    }

    public bool IsInvincible
    {
        get
        {
            return (currentStatus.Equals(Status.Invincible));
        }
    }

    public float CurrentInvincibleTimeRatio {

        get
        {
            // Runs 0 to 1 over the 12 seconds; after expiry the timer holds -10, so this reads
            // about -0.83 until Invincible resets it.
            return invincibleTime / 12f;
        }
    }

    public void Normal()
    {
        currentStatus = Status.Normal;
    }

    public void Invincible()
    {
        currentStatus = Status.Invincible;
        ResetInvincibleTimer();
    }

    public void ResetInvincibleTimer()
    {
        invincibleTime = 0;
    }

    float invincibleTime;

    public void Update()
    {
        if (!IsInvincible)
        {
            return;
        }

        invincibleTime += Time.deltaTime;

        if (invincibleTime >= 12f)
        {
            // -XXXの時間だけ無敵時間としてずらす
            invincibleTime = -10;
            gameController.BecomeNormal();
        }
    }
}
