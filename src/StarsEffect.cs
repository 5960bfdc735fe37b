/*
 * Pulses the renderer's _EmisColor between grey at minimum and white. Red moves by direction per
 * unscaled second, green and blue copy it, and direction flips at 1 and at minimum. Alpha keeps
 * its set value.
 */
using UnityEngine;

public class StarsEffect : MonoBehaviour
{
    public Color color;
    public float direction;
    public float minimum;
    Renderer sky;

    void Start()
    {
        sky = GetComponent<Renderer>();
    }
    void Update()
    {
        color.r += direction * MyVariables.deltaTimeUnscaled;
        color.g = color.r;
        color.b = color.r;
        if (direction > 0)
        {
            if (color.r >= 1)
            {
                direction = -direction;
            }
        }
        else
        {
            if (color.r <= minimum)
            {
                direction = -direction;
            }
        }
        sky.material.SetColor("_EmisColor", color);
    }
}
