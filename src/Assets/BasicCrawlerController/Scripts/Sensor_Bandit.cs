/*
 * Counts the colliders overlapping this trigger and reports contact while at least one overlaps,
 * unless Disable has set a timer that has not yet run down.
 */
using UnityEngine;

public class Sensor_Bandit : MonoBehaviour
{
    private int m_ColCount = 0;
    private float m_DisableTimer;

    private void OnEnable()
    {
        m_ColCount = 0;
    }

    public bool State()
    {
        // Prevent grounding afte some action where we temporarily want to disable this check.
        if (m_DisableTimer > 0)
            return false;

        return m_ColCount > 0;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        m_ColCount++;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        m_ColCount--;
    }

    void Update()
    {
        m_DisableTimer -= Time.deltaTime;
    }

    public void Disable(float duration)
    {
        // Disable(0.2f) makes State return false for about 0.2 s, since Update lowers the timer by
        // each frame's delta.
        m_DisableTimer = duration;
    }
}
