/*
 * Drives the runner. FixedUpdate holds forward speed and steers x toward the target that Move
 * accumulates, tilting the body model into the turn. Collision callbacks sort contacts by tag into
 * landing, crashes, goal and item pickup. A crash ends the game unless the player is invincible,
 * in which case the obstacle is knocked away. SizeChange, run by BecomeInvincible and
 * BecomeNormal, freezes and rescales the body and blocks moves, jumps and collision handling while
 * it runs. Most flags are read from gc rather than stored here.
 */
using UnityEngine;
using System.Collections;

public class Player : RigidBodyBehaviour
{
    float moveX = 0;

    float startX = 0;

    int jumpCount = 0;

    public bool IsInvincible
    {
        get
        {
            return gc.PlayerStatus.IsInvincible;
        }
    }

    public bool IsPlaying
    {
        get
        {
            return gc.GameStatus.IsPlaying;
        }
    }

    public bool IsDown
    {
        get
        {
            return gc.GameStatus.IsGameOver;
        }
    }

    public bool IsGoal
    {
        get
        {
            return gc.GameStatus.IsGoal
                    || gc.GameStatus.IsCheckGoal;
        }
    }

    public bool IsResult
    {
        get
        {
            return gc.GameStatus.IsResult;
        }
    }

    public bool IsEndGame
    {
        get
        {
            return (IsDown
                    || IsGoal
                    || IsResult);
        }
    }

    bool isJumpUp = false;

    bool isSizeChanging = false;

    [SerializeField]
    Transform bodyParent;

    GameObject body;

    CatAnimator animator;

    [SerializeField]
    ParticleSystem invincivleFx;

    [SerializeField]
    ParticleSystem invincibleKickFx;

    [SerializeField]
    ParticleSystem backNormalFx;

    [SerializeField]
    ParticleSystem damageFx;

    protected override void Init()
    {
        // Runs from RigidBodyBehaviour.Awake after rb is set; the body model is parented under
        // bodyParent, lowered 1 unit and halved in scale.
        GameObject prefab = Resources.Load<GameObject>(CharacterManager.GetPlayerPath());
        body = Instantiate(prefab, bodyParent);
        body.transform.localPosition = new Vector3(0, -1, 0);
        body.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        animator = body.GetComponent<CatAnimator>();
    }

    void Start()
    {
    }

    public void HitCollision(Collision collision)
    {
        // While invincible, a Trap or any object above y 1 is pushed away with 20 force per unit
        // of x offset, e.g. 1.5 to the right gives 30; lower non-Trap objects are ignored.
        if (IsInvincible)
        {
            // 乗り上げたら邪魔になるので破壊する
            if (collision.gameObject.tag == "Trap"
                || collision.transform.position.y > 1)
            {
                if (collision.gameObject.tag == "Trap")
                {
                    AudioManager.Se(SeIndex.DestroyBarricade);
                }
                else
                {
                    AudioManager.Se(SeIndex.DestroyTruck);
                }
                collision.gameObject.AddComponent<BlokenBehaviour>().Push(
                    (collision.transform.position.x
                    - transform.position.x) * 20,
                    20, 30);
            }
        }
        else
        {
            GameOver();
        }
    }

    public void Wait()
    {
        animator.WaitBoss();
        rb.MoveRotation(Quaternion.Euler(0, 180, 0));
    }

    public void StartRun()
    {
        animator.Run();
        rb.MoveRotation(Quaternion.Euler(0, 0, 0));
    }

    void GameOver()
    {
        // The player bounces back: x velocity reversed, 13.33 upward and half the course speed
        // backward.
        rb.velocity = new Vector3(-rb.velocity.x, 13.333333f, -CourseLevelManager.Speed / 2);
        gc.GameOver();
        moveX = 0;
        isJumpUp = false;
        damageFx.Play();

        AudioManager.Se(SeIndex.Damage);
        AudioManager.ShortVibe(2);

        animator.Down();
    }

    void CheckGoal()
    {
        gc.CheckGoal();
        rb.velocity = new Vector3(0, rb.velocity.y, 12);
        moveX = 0;

        animator.Goal();
    }

    public void Move(float worldX)
    {
        if (isSizeChanging)
        {
            return;
        }
        // startX is taken only when no move is pending, so moves stack on one origin: from x 0,
        // Move(2) twice targets 4.
        if (moveX.Equals(0))
        {
            startX = transform.position.x;
        }
        moveX += worldX;
    }

    public void Jump()
    {
        if (jumpCount >= 2
            || IsInvincible
            || isSizeChanging)
        {
            return;
        }
        jumpCount++;
        // Clearing vertical velocity makes both jumps equally high whatever the fall speed;
        // jumpCount resets only on landing or after SizeChange.
        rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
        rb.AddForce(Vector3.up * 40, ForceMode.Impulse);

        if (jumpCount == 1)
        {
            animator.Jump();
            AudioManager.Se(SeIndex.Jump1);
            return;
        }
        animator.Jump2();
        AudioManager.Se(SeIndex.Jump2);
    }

    public void BecomeInvincible()
    {
        invincivleFx.Play();
        animator.BeInvincible();
        StartCoroutine("SizeChange", 5);
        AudioManager.Se(SeIndex.PowerUp);
    }

    private IEnumerator SizeChange(float targetSize)
    {
        gameObject.layer = LayerMask.NameToLayer("PlayerAfterInvincible");

        isSizeChanging = true;

        // Scale steps 0.1 per frame until within 0.1 of the target, so 1 to 5 takes about 40
        // frames; y drops 0.1 a frame but not below 0.1, then is set to 0.
        float ratio = transform.localScale.x;
        bool isUp = targetSize > ratio;
        rb.isKinematic = true;
        while (Mathf.Abs(ratio - targetSize) > 0.1f)
        {
            rb.transform.localScale = new Vector3(ratio, ratio, ratio);
            rb.transform.position = new Vector3(transform.position.x, Mathf.Max(0.1f, transform.position.y - 0.1f), transform.position.z);
            ratio += isUp ? 0.1f : -0.1f;
            yield return null;
        }
        rb.transform.localScale = new Vector3(targetSize, targetSize, targetSize);
        rb.transform.position = new Vector3(transform.position.x, 0f, transform.position.z);

        yield return null;
        if (gc.PlayerStatus.IsInvincible)
        {
            yield return new WaitForSeconds(0.66f);
            AudioManager.Vibe();
            AudioManager.Se(SeIndex.PowerKick);
            invincibleKickFx.Play();
        }

        // Control returns 0.6 s after the resize, with jumps and pending moves cleared.
        yield return new WaitForSeconds(0.6f);
        animator.Run();
        rb.isKinematic = false;

        jumpCount = 0;
        moveX = 0;

        isSizeChanging = false;

        yield return null;

        // Shrinking back to 1 keeps the after-invincible layer for another 0.5 s.
        if (targetSize.Equals(1f))
        {
            yield return new WaitForSeconds(0.5f);
        }

        gameObject.layer = LayerMask.NameToLayer("Player");
    }

    public void BecomeNormal()
    {
        backNormalFx.Play();
        animator.BeNormal();
        StartCoroutine("SizeChange", 1);
        AudioManager.Se(SeIndex.PowerDown);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!IsPlaying || isSizeChanging)
        {
            return;
        }
        if (collision.gameObject.tag == "Ground")
        {
            // Ground at most 0.25 above the player counts as landing; higher ground at or ahead of
            // the player counts as a frontal hit.
            if (collision.transform.position.y - 0.25f <= transform.position.y)
            {
                // 転んでた場合は起き上がる
                if (!animator.IsRunning)
                {
                    animator.Run();
                    jumpCount = 0;
                    rb.MovePosition(new Vector3(transform.position.x, collision.transform.position.y, transform.position.z));
                }
            }
            else if (collision.transform.position.z >= transform.position.z)
            {
                HitCollision(collision);
                return;
            }
        }
        else if (collision.gameObject.tag == "Trap")
        { // 正面から当たった場合
            HitCollision(collision);
        }
        else if (collision.gameObject.tag == "Goal")
        {
            CheckGoal();
        }
        else if (collision.gameObject.tag == "Item")
        {
            Destroy(collision.gameObject);
            gc.BecomeInvincible();
        }
    }

    private void OnCollisionStay(Collision collision)
    { // 当たった瞬間ではなく、Updateごとに呼ばれるようにした
        if (!IsPlaying)
        {
            return;
        }

        // Runs each physics step while touching. An invincible player smashes ground above y 1,
        // and is lifted to 0 when both are below 0. Otherwise ground more than 0.1 above pushes
        // the player sideways away from its center, with an impulse equal to the course speed.
        if (collision.gameObject.tag == "Ground")
        {
            if (collision.transform.position.y > 1 && IsInvincible)
            {
                HitCollision(collision);
            }
            else if (((collision.transform.position.y <= 0) && (transform.position.y < 0)) && IsInvincible)
            {
                rb.MovePosition(new Vector3(transform.position.x, 0, transform.position.z));
            }
            else if (collision.transform.position.y - 0.1f > transform.position.y)
            { // 乗り上げた場合
                rb.velocity = new Vector3(0, rb.velocity.y, rb.velocity.z);
                moveX = 0;
                rb.AddForce(Vector3.right * (collision.transform.position.x > transform.position.x ? -CourseLevelManager.Speed : CourseLevelManager.Speed), ForceMode.Impulse);
            }
        }
    }

    void FixedUpdate()
    {
        // Falling below y -8 ends the game even when not playing, unless already down or in
        // results.
        if (transform.position.y <= -8 && !IsResult && !IsDown)
        {
            // Gameover処理を強制的に実行するために isPlaying フラグを無視
            GameOver();
            return;
        }

        if (!IsPlaying)
        {
            return;
        }

        float xSpeed = 0;
        float check = 0.1f;
        float checkSpeed = check * CourseLevelManager.Speed;
        if (!moveX.Equals(0))
        {
            float goalX = startX + moveX;

            // Sideways speed is course speed times the remaining gap, floored at 0.1: at speed 10,
            // a gap of 2 gives 20 and a gap of 0.05 gives 1.
            xSpeed = (goalX > transform.position.x ? CourseLevelManager.Speed : -CourseLevelManager.Speed) * Mathf.Max(check, Mathf.Abs(goalX - transform.position.x));
            // Movement stops when x matches the target to hundredths, or when floor speed points
            // against the current velocity, meaning the target was just crossed.
            int roundKeta = 100;
            // 止まる位置がmoveX分のキリよい位置になったら　
            // キリよき位置に持っていきたいので、Round
            // たまに少しずれることがあるので / 移動距離が範囲内
            if (Mathf.RoundToInt(goalX * roundKeta) == Mathf.RoundToInt(transform.position.x * roundKeta)
                || (xSpeed.Equals(-rb.velocity.x) && Mathf.Abs(xSpeed).Equals(checkSpeed)))
            {
                xSpeed = 0;
                moveX = 0;
                startX = transform.position.x;
            }
        }

        // Yaw is 3 degrees per unit of sideways speed, clamped to 60, so speed 20 gives 60; at
        // floor speed the body faces straight.
        float moveCatY = 0;
        // 体を傾けるようにちょっと見えるように見えるようにしてる
        if (!Mathf.Abs(xSpeed).Equals(checkSpeed))
        {
            moveCatY = xSpeed * -3f;
        }

        moveCatY = Mathf.Min(60f, moveCatY);
        moveCatY = Mathf.Max(-60f, moveCatY);
        body.transform.localRotation = Quaternion.Euler(0, -moveCatY, 0);

        // Forward velocity is rewritten every step, so z speed always equals the course speed
        // while playing.
        rb.velocity = new Vector3(xSpeed, rb.velocity.y, CourseLevelManager.Speed);
    }
}
