/*
 * Lets the player's dash destroy bullets. While the linked player is dashing, any bullet that
 * enters, stays in or leaves this trigger is sent into its explosion. Outside a dash, bullets are
 * ignored here and are left to the body hitbox, which lowers health.
 */
using UnityEngine;

public class dashColliderHandler : MonoBehaviour
{
    [SerializeField]
    private playerController player;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D theCollision)
    {
        if (theCollision.gameObject.tag == "Bullet" && (player.dashState == playerController.DashState.dashing))
        {
            theCollision.gameObject.GetComponent<BulletScript>().initDestoy();
        }
    }

    void OnTriggerExit2D(Collider2D theCollision)
    {
        if (theCollision.gameObject.tag == "Bullet" && (player.dashState == playerController.DashState.dashing))
        {
            theCollision.gameObject.GetComponent<BulletScript>().initDestoy();
        }
    }

    /// <summary>
    /// Stay also catches bullets that were already inside the trigger when the dash began.
    /// </summary>
    void OnTriggerStay2D(Collider2D theCollision)
    {
        if (theCollision.gameObject.tag == "Bullet" && (player.dashState == playerController.DashState.dashing))
        {
            theCollision.gameObject.GetComponent<BulletScript>().initDestoy();
        }
    }

}
