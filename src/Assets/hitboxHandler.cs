using UnityEngine;

public class hitboxHandler : MonoBehaviour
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

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Outside a dash, each bullet entering costs one health and explodes. Only entry counts,
        // so the explosion lingering inside the trigger does no further harm.
        if ((other.gameObject.tag == "Bullet") && (player.dashState != playerController.DashState.dashing) )
        {
            other.gameObject.GetComponent<BulletScript>().initDestoy();
            player.health--;
        }

    }
}
