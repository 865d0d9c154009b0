/*
 * Makes this object's box collider a sword hitbox that is live only while the player's animator is
 * in the attack state, and sets off any bullet it touches.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class AttackScript : MonoBehaviour
{
    [SerializeField]
    private Animator animePlayer;
    private BoxCollider2D sword;

    // Start is called before the first frame update
    void Start()
    {
        sword = GetComponent<BoxCollider2D>();
        sword.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Polled on layer 0 each frame, so the hitbox turns off as soon as the animator leaves the
        // attack state.
        if (animePlayer.GetCurrentAnimatorStateInfo(0).IsName("LightBandit_Attack"))
        {
            sword.enabled = true;
        }

        else
        {
            sword.enabled = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Bullet")
        {
            // Triggers the bullet's explosion instead of removing it.
            collider.gameObject.GetComponent<BulletScript>().initDestoy();
        }
    }
}
