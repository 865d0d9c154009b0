/*
 * Punishes the player for staying in this trigger. timeOn adds up the time spent inside and is
 * reset on exit, and a warning sprite pulses its alpha. When timeOn reaches timeMax, both linked
 * turrets fire their fast burst.
 */
using UnityEngine;

public class punishmentPlayer : MonoBehaviour
{
    public float timeOn ;
    public float fadeSpeed = 0.005f;
    public float timeMax = 5.0f;
    private bool isFading = false;
    [SerializeField]
    private TurretController turretOpLeft;
    [SerializeField]
    private TurretController turretOpRight;
    [SerializeField]
    private SpriteRenderer warningColor;
    
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            timeOn += Time.deltaTime;
        }
        Debug.Log("FADE : " + warningColor.color.a.ToString());


        // Only the player adds time, but this fading runs on the stay callback of any collider.
        // With the default timeMax of 5 the threshold is -5, so any non-negative timeOn takes the
        // pulsing branch.
        if (timeOn >= timeMax - 10.0)
        {

            if (!isFading)
            {
                // Alpha rises by fadeSpeed per second until 0.1, then falls until 0.039. At the
                // default 0.005 per second, the rise from 0 alone takes 20 s.
                warningColor.color = new Color(warningColor.color.r, warningColor.color.g, warningColor.color.b, warningColor.color.a + fadeSpeed * Time.deltaTime);

                if (warningColor.color.a >= 0.1)
                {
                    isFading = true;
                }

            }



            else if (isFading)
            {
                warningColor.color = new Color(warningColor.color.r, warningColor.color.g, warningColor.color.b, warningColor.color.a - fadeSpeed * Time.deltaTime);

                if (warningColor.color.a <= 0.039)
                {
                    isFading = false;
                }

            }
        }

        else
        {
            if (warningColor.color.a > 0.0)
            {
                warningColor.color = new Color(warningColor.color.r, warningColor.color.g, warningColor.color.b, warningColor.color.a - fadeSpeed * Time.deltaTime);
            }
        }
        
        if (timeOn >= timeMax)
        {
            turretOpRight.getPlayerOutOfPlatform();
            turretOpLeft.getPlayerOutOfPlatform();
            // Subtracting 3 rather than clearing means the next burst comes after 3 more seconds
            // inside. With timeMax 5, bursts come at 5, 8 and 11 s.
            timeOn -= 3.0f;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            timeOn = 0.0f;
        }
    }
}
