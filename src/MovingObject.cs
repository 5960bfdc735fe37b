/*
 * Moves its first child back and forth along delta. On enable it takes four more lines from the
 * level file (delta x, delta y, start time and end time) and tells Level whether node records
 * follow. Update advances a time counter, moves the child by delta per unit of time and turns
 * around at timeMax and at 0.
 */
using UnityEngine;
using System.Globalization;

public class MovingObject : MonoBehaviour
{
    public bool isNode;
    public float timeMax;
    public float timeStarting;
    public float timeCurrent;
    public Vector2 positionStarting;
    public Vector2 positionCurrent;
    public Vector2 delta;
    int direction;
    Transform myTransform;
    Transform myTransformBar;

    void Awake()
    {
        myTransform = transform;
        myTransformBar = myTransform.GetChild(0);
    }
    void OnEnable()
    {
        Level.script.isNode = isNode;
        delta.x = float.Parse(Level.script.ReadFile(), CultureInfo.InvariantCulture);
        delta.y = float.Parse(Level.script.ReadFile(), CultureInfo.InvariantCulture);
        timeStarting = float.Parse(Level.script.ReadFile(), CultureInfo.InvariantCulture);
        timeMax = float.Parse(Level.script.ReadFile(), CultureInfo.InvariantCulture);
        timeCurrent = timeStarting;
        // The child starts timeStarting along the path: a delta of (2,0) with timeStarting 1.5
        // gives (3,0).
        positionCurrent = timeStarting * delta;
        direction = 1;
    }
    void Update()
    {
        // The turn is checked after the step, so the child can pass 0 or timeMax·delta by up to
        // one frame's movement.
        float step = direction * MyVariables.deltaTime;
        timeCurrent += step;
        positionCurrent += step * delta;
        myTransformBar.localPosition = positionCurrent;
        if (direction > 0)
        {
            if (timeCurrent >= timeMax)
            {
                direction = -1;
            }
        }
        else
        {
            if (timeCurrent <= 0)
            {
                direction = 1;
            }
        }
    }
}
