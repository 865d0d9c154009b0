using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Also runs in the editor. The Slider clamps values to its range, so a delta above the maximum
/// shows a full bar.
/// </summary>
[ExecuteInEditMode()]
public class UiProgressBar : MonoBehaviour
{

    public float minimum;
    public float maximum;
    public float current;

    public Slider slider;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setMaxCD(float cooldown)
    {
        slider.maxValue = cooldown;
    }

    public void setCD(float cooldown)
    {
        slider.value = cooldown;
    }


}
