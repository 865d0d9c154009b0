/*
 * A projectile that is launched with a set velocity and removed at once when it reaches a wall.
 * When hit, initDestoy swaps its sprite, stops it and plays its Explosion animation. Update
 * destroys the object once that animation has been entered and then left.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    [SerializeField]
    private Rigidbody2D rigidBodyBullet;
    [SerializeField]
    private Transform transformBullet;
    [SerializeField]
    private Animator animeBullet;
    [SerializeField]
    private SpriteRenderer spriteActive;
    [SerializeField]
    private Sprite newSprite;
    private bool destroyed = false;

    // Start is called before the first frame update
    void Start()
    {
        rigidBodyBullet = GetComponent<Rigidbody2D>();
        transformBullet = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        // The flag records that Explosion was reached, so the next check can tell a finished
        // explosion from one that has not yet started.
        if (animeBullet.GetCurrentAnimatorStateInfo(0).IsName("Explosion"))
        {
            destroyed = true;
        }

        if (destroyed)
        {
            if (!animeBullet.GetCurrentAnimatorStateInfo(0).IsName("Explosion"))
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// The turret calls this right after Instantiate, before this object's Start has run, so it
    /// relies on the rigidbody assigned on the prefab.
    /// </summary>
    public void StartBullet(float speed, Vector3 direction)
    {
        rigidBodyBullet.velocity = direction * speed;
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Wall")
        {
            Destroy(gameObject);
        }
    }

    public void initDestoy()
    {
        spriteActive.sprite = newSprite;
        rigidBodyBullet.velocity = Vector3.zero;
        animeBullet.Play("Explosion");
    }
    void OnDestroy()
    {
    }
}
