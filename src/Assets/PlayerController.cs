/*
 * Drives the player character each frame: proceedMouvement reads input for running, jumping,
 * dropping through one-way platforms and dashing and writes the rigidbody velocity, then
 * proceedAnimation starts attacks and sets animator flags. Collision callbacks maintain the
 * grounded, platform and double-jump flags that both steps read. The public dashState and health
 * are shared with the hitbox scripts: the dash hitbox explodes bullets only while dashing, and the
 * body hitbox lowers health otherwise. The dash cooldown is mirrored to a progress bar, and the
 * object is destroyed once health drops to zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public class playerController : MonoBehaviour
{
    [SerializeField]
    private float speedPlayer = 4f;
    [SerializeField]
    private float jumpForcePlayer = 4f;
    [SerializeField]
    private PlatformEffector2D platform;
    [SerializeField]
    private TilemapCollider2D coliderPlatform;

    [SerializeField]
    private UiProgressBar cooldownDashUI;
    private bool running = false;
    private bool isGrounded = true;
    private bool doubleJump = true;
    private bool onPlatform = false;
    /// <summary>
    /// Seconds left before another attack may start. It is set to 0.4 on each attack and lowered
    /// every frame, so it goes negative while idle.
    /// </summary>
    private float cooldownAttack;
    /// <summary>
    /// resetDown delays restoring the platform after Fire2 is released. timeDown delays the drop
    /// while Fire2 is held, and because release resets it to 0, the drop starts at once.
    /// </summary>
    private float resetDown = 0.09f;
    private float timeDown = 0f;
    public float dashTime = 0.14f;
    public float dashTimeDelta = 0f;
    public float dashCooldown = 1.5f;
    /// <summary>
    /// Starts equal to dashCooldown so the bar starts full. A dash resets it to 0, and the cooldown
    /// state fills it back up.
    /// </summary>
    public float dashCooldownDelta = 1.5f;


    /// <summary>
    /// Seconds of platform contact needed before OnCollisionStay2D grounds the player.
    /// </summary>
    private float platformStayed = 0.19f;

    public int health = 3;





    private Rigidbody2D rigidBodyPlayer;
    private Transform transformPlayer;
    private Animator animePlayer;
    public DashState dashState;

    // Start is called before the first frame update
    void Start()
    {
        rigidBodyPlayer = GetComponent<Rigidbody2D>();
        transformPlayer = GetComponent<Transform>();
        animePlayer = GetComponent<Animator>();

        cooldownDashUI.setMaxCD(dashCooldown);
        cooldownDashUI.setCD(dashCooldownDelta);
    }

    void proceedMouvement()
    {
        // Starts from the current velocity so falling carries over when no input replaces it.
        Vector2 move = new Vector2(rigidBodyPlayer.velocity.x, rigidBodyPlayer.velocity.y);
        Vector2 speed = new Vector2();




        // Moves only at a full axis value of exactly 1 or -1, and any partial value stops
        // horizontal motion. Attacking on the ground also holds the player still, while an air
        // attack keeps control.
        if ((Input.GetAxis("Horizontal") == 1 || Input.GetAxis("Horizontal") == -1) && (!animePlayer.GetCurrentAnimatorStateInfo(0).IsName("LightBandit_Attack") || !isGrounded))
        {
            move.x = Input.GetAxis("Horizontal") * speedPlayer;
            running = true;
        }

        else
        {
            move.x = 0;
            running = false;
        }

        if (Input.GetButtonUp("Fire2"))
        {
            timeDown = 0f;
        }




        // After Fire2 is released, the platform stays passable for resetDown seconds (0.09 the
        // first time, 0.08 after that). Then its surface arc and tilemap collider are restored.
        if (!Input.GetButton("Fire2") && platform.surfaceArc != 180)
        {
            if (resetDown > 0)
            {
                resetDown -= Time.deltaTime;
            }

            else
            {
                platform.surfaceArc = 180;
                coliderPlatform.enabled = true;
                resetDown = 0.08f;
            }
        }

        if (Input.GetButton("Fire2"))
        {
            if (timeDown > 0)
            {
                timeDown -= Time.deltaTime;
            }

            else
            {

                // An arc of 0 and a disabled collider let the player fall through. Clearing
                // isGrounded while on the platform stops a ground jump during the drop.
                platform.surfaceArc = 0;
                coliderPlatform.enabled = false;
                if (onPlatform)
                {
                    isGrounded = false;
                }
            }
        }





        if (Input.GetButtonDown("Jump"))
        {
            // A jump from the ground keeps doubleJump, while one in the air spends it. This allows
            // one extra jump until a floor or platform landing sets it again. The new vertical
            // speed replaces the current one.
            if (isGrounded || doubleJump)
            {
                if (!isGrounded)
                {
                    doubleJump = false;
                }
                move.y = jumpForcePlayer;
            }
        }

        if (move.x < 0)
        {
            // Facing is stored in the sign of scale x: moving left makes it positive, moving right
            // makes it negative, and zero input keeps the last facing.
            this.transform.localScale = new Vector3(Mathf.Abs(this.transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }

        else if (move.x > 0)
        {
            this.transform.localScale = new Vector3(-Mathf.Abs(this.transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }


        switch (dashState)
        {
            case DashState.ready:
                if (Input.GetButtonDown("Fire3"))
                {
                    dashCooldownDelta = 0f;
                    speed = rigidBodyPlayer.velocity;
                    if (transform.localScale.x < 0)
                    {

                        // Negative scale means facing right, so the dash goes right at 4.5 times
                        // the run speed (18 with the default of 4) and keeps the vertical speed.
                        rigidBodyPlayer.velocity = new Vector2(speedPlayer * 4.5f, speed.y);
                    }

                    else
                    {

                        rigidBodyPlayer.velocity = new Vector2( - speedPlayer * 4.5f, speed.y);
                    }
                    dashState = DashState.dashing;
                }
                break;

            // Lasts dashTime seconds (0.14 by default), then hands the velocity back to the
            // input-built move and starts the cooldown.
            case DashState.dashing:
                dashTimeDelta += Time.deltaTime;
                if (dashTimeDelta >= dashTime)
                {
                    dashTimeDelta = 0.0f;
                    rigidBodyPlayer.velocity = move;
                    dashState = DashState.cooldown;
                }
                break;

            case DashState.cooldown:
                dashCooldownDelta += Time.deltaTime;
                if (dashCooldownDelta >= dashCooldown)
                {
                    dashState = DashState.ready;
                }
                break;
        }


        // Skipped while dashing so that normal movement does not overwrite the dash velocity.
        if (dashState != DashState.dashing)
        {
            rigidBodyPlayer.velocity = move;
        }


        cooldownDashUI.setCD(dashCooldownDelta);


    }

    void proceedAnimation()
    {
        cooldownAttack -= Time.deltaTime;

        if (rigidBodyPlayer.velocity.x != 0)
        {
            animePlayer.SetBool("running", running);
        }

        else
        {
            animePlayer.SetBool("running", running);
        }

        if (Input.GetButtonDown("Fire1") && cooldownAttack <= 0)
        {
            // Plays the attack state directly, and the sword hitbox and the movement lock both
            // detect it by this state name.
            animePlayer.Play("LightBandit_Attack");
            cooldownAttack = 0.4f;
        }

        
        if (isGrounded)
        {
            animePlayer.SetBool("grounded", true);
        }

        else
        {
            // An air attack still reports grounded to the animator, while other airborne states
            // report false.
            if (!animePlayer.GetCurrentAnimatorStateInfo(0).IsName("LightBandit_Attack"))
            {
                animePlayer.SetBool("grounded", false);
            }


            else
            {
                animePlayer.SetBool("grounded", true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
         
        proceedMouvement();
        proceedAnimation();
        cooldownDashUI.setCD(dashCooldownDelta);
        Debug.Log("HEALTH : " + health.ToString());

        if (health <= 0)
        {
            Destroy(gameObject);
        }



    }



    void OnCollisionEnter2D(Collision2D theCollision)
    {
        // otherCollider is this object's own collider, so only contacts made by its box collider
        // count. The exact-type test excludes any other collider on the player.
        if (theCollision.gameObject.tag == "Floor" && theCollision.otherCollider.GetType() == typeof(BoxCollider2D))
        {
            isGrounded = true;
            doubleJump = true;
        }


        // Touching a platform only marks it, and grounding waits for OnCollisionStay2D.
        if (theCollision.gameObject.tag == "Platform" && theCollision.otherCollider.GetType() == typeof(BoxCollider2D))
        {
            onPlatform = true;
        }
    }

    void OnCollisionExit2D(Collision2D theCollision)
    {
        if (theCollision.gameObject.tag == "Floor" && theCollision.otherCollider.GetType() == typeof(BoxCollider2D))
        {
            isGrounded = false;
        }
        if (theCollision.gameObject.tag == "Platform" && theCollision.otherCollider.GetType() == typeof(BoxCollider2D))
        {
            isGrounded = false;
            onPlatform = false;
        }
    }

    void OnCollisionStay2D(Collision2D theCollision)
    {
        if (theCollision.gameObject.tag == "Platform" && theCollision.otherCollider.GetType() == typeof(BoxCollider2D))
        {
            // Contact must last until the accumulated deltas take the 0.19 s countdown below zero.
            // The player is then grounded, the double jump is restored and the countdown restarts.
            if (platformStayed < 0.0)
            {
                isGrounded = true;
                doubleJump = true;
                onPlatform = true;
                platformStayed = 0.19f;
            }

            else
            {
                platformStayed -= Time.deltaTime;
            }
        }
        else
        {
            // A stay callback from any non-platform contact clears the platform flag.
            onPlatform = false;
        }

    }


    public bool isPlayerOnGround()
    {
        return isGrounded;
    }



    /// <summary>
    /// Cycle: ready, then dashing on Fire3, then cooldown after dashTime, then ready after
    /// dashCooldown.
    /// </summary>
    public enum DashState
    {
        ready,
        dashing,
        cooldown
    }
}
