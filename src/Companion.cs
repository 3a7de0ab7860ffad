/*
 * A rescued cat that follows the player with physics. Until FindBoss assigns a Player it does not
 * steer, and afterwards FixedUpdate pushes it forward and sideways toward the boss each physics
 * step. How hard it pushes forward depends on how far behind it trails. It jumps at low walls or
 * when it sinks below ground level, and it is destroyed when it falls too far or trails more than
 * 20 units. Child triggers call FindWall and FindBoss, and landing on Ground clears the jump flag
 * and resumes running.
 */
using UnityEngine;

public class Companion : RigidBodyBehaviour
{
    Player boss;
    float speed;
    float speedRatio;
    float dashPoint;

    private bool isJump;
    private CatAnimator animator;
    private bool IsAppeal { get { return animator.IsAppeal; } }

    void Start()
    {
        // speedRatio lies in [1, 1.5], so speed ranges from 200 to 300 and varies each cat's pace.
        speedRatio = 1 + 0.5f * Random.value;
        speed = 200 * speedRatio;
        // The cat starts dashing once it trails the boss by 5 to 7 units.
        dashPoint = 5 + Random.value * 2;
        if (animator == null)
        {
            animator = GetComponentInChildren<CatAnimator>();
        }
        animator.WaitBoss();
        rb.MoveRotation(Quaternion.Euler(0, 180, 0));
    }

    public void FindWall(GameObject wall)
    {
        if (boss == null)
        {
            rb.MovePosition(new Vector3(transform.position.x, 2, transform.position.z));
            return;
        }
        // A wall top more than 1.5 units above the cat is treated as too high to jump, so the cat
        // sidesteps toward the boss's x instead.
        if (wall.transform.position.y > transform.position.y + 1.5f)
        {
            ApproachBoss();
            return;
        }

        Jump();
    }

    void Jump()
    {
        // isJump is cleared only by landing on Ground, so this blocks a second jump in mid-air.
        if (boss.IsEndGame || isJump)
        {
            return;
        }

        isJump = true;
        // Zeroing vertical speed first makes each impulse give the same jump height, and forward
        // speed is set to the course speed.
        rb.velocity = new Vector3(rb.velocity.x, 0, CourseLevelManager.Speed);
        rb.AddForce(Vector3.up * 40 * 1.5f, ForceMode.Impulse);
        animator.Jump();
    }

    void ApproachBoss()
    {
        // d is only the sign of the sideways gap; the impulse is 4 to 6 units, depending on speed.
        int d = boss.transform.position.x > transform.position.x ? 1 : -1;
        rb.AddForce(Vector3.right * d * speed * 0.02f, ForceMode.Impulse);
    }

    public void FindBoss(Player player)
    {
        // The layer switch lasts until CheckAndRun sets it back to Companion.
        gameObject.layer = LayerMask.NameToLayer("AppealCompanion");
        boss = player;
        rb.velocity = Vector3.zero;
        animator.AppealBoss();
        transform.SetParent(null);
        boss.GameController.UpdateScore();
    }

    void FixedUpdate()
    {
        // This check runs even without a boss. Above y = 4, vertical speed is cancelled, which
        // caps jump height.
        if (transform.position.y < -8)
        {
            Destroy(gameObject);
            return;
        }
        else if (transform.position.y > 4 && rb != null)
        {
            rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
        }

        if (boss == null || animator.IsEndAnimation)
        {
            return;
        }

        // A cat trailing more than 20 units behind the boss is dropped.
        if (boss.transform.position.z - transform.position.z > 20)
        {
            Destroy(gameObject);
            return;
        }

        if (rb.velocity.y > 10)
        {
            rb.velocity = new Vector3(rb.velocity.x, 10, rb.velocity.z);
        }
        // This keeps the cat inside the lane from x = -4 to 4 by snapping it back to the edge.
        if (transform.position.x > 4 || transform.position.x < -4)
        {
            int d = transform.position.x > 0 ? 4 : -4;
            rb.MovePosition(new Vector3(d, transform.position.y, transform.position.z));
        }

        // Goal
        if (boss.IsGoal)
        {
            // At the goal the cat runs at course speed and plays Goal once it is within 1 unit
            // behind the boss.
            CheckAndRun();
            rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, CourseLevelManager.Speed);

            if (boss.transform.position.z - 1 < transform.position.z)
            {
                animator.Goal();
            }
            return;
        }

        // Down
        if (boss.IsDown)
        {
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
            animator.Tired();
            return;
        }

        // atk
        if (boss.transform.position.z - transform.position.z >= dashPoint)
        {
            CheckAndRun();
            // While dashing, forward speed never falls below the course speed, and the
            // acceleration is added on top.
            rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, Mathf.Max(CourseLevelManager.Speed, rb.velocity.z));
            rb.AddForce(Vector3.forward * speed, ForceMode.Acceleration);
        }
        else if ((boss.transform.position.z - transform.position.z < 1) && !IsAppeal)
        {
            // Within 1 unit of the boss, forward speed is halved every step, so the cat does not
            // run past.
            rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, rb.velocity.z / 2);
        }
        else if (!IsAppeal)
        {
            rb.AddForce(Vector3.forward * 15 * speedRatio, ForceMode.Acceleration);
        }

        // The sideways pull grows with the x gap, e.g. a gap of 2 with ratio 1.2 gives a force of
        // 2.4.
        rb.AddForce(Vector3.right * ((boss.transform.position.x - transform.position.x) * speedRatio), ForceMode.Force);
        if (transform.position.y < -0.25f)
        {
            Jump();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (boss == null)
        {
            return;
        }
        if (collision.gameObject.tag == "Companion")
        {
            // If blocked by a companion just ahead while within 5 units of the boss, the cat
            // sidesteps instead of pushing through.
            if (transform.position.z < collision.transform.position.z && boss.transform.position.z - transform.position.z < 5)
            {
                ApproachBoss();
                return;
            }
        }

        // land
        if (collision.gameObject.tag == "Ground")
        {
            isJump = false;
            CheckAndRun();
        }
    }

    void CheckAndRun()
    {
        if (IsAppeal)
        {
            // The WallSearch child gets the same layer as its parent, so wall detection matches
            // the cat's current layer.
            gameObject.layer = LayerMask.NameToLayer("Companion");
            transform.Find("WallSearch").gameObject.layer = gameObject.layer;
        }
        rb.MoveRotation(Quaternion.Euler(0, 0, 0));
        animator.Run();
    }
}
