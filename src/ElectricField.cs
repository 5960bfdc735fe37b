/*
 * Switches the sprite and collider together on a fixed-step timer. Both are off at enable, then on
 * for 1 second and off for 1.5 seconds of MyVariables.currentTime, repeating.
 */
using UnityEngine;

public class ElectricField : MonoBehaviour
{
    SpriteRenderer mySpriteRenderer;
    Collider2D myCollider2D;
    public float timer;
    public bool flag;

    void Awake()
    {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
        myCollider2D = GetComponent<Collider2D>();
    }
    void OnEnable()
    {
        // A timer of 0 lets the first fixed step switch the field on at once, provided currentTime
        // has passed 0.
        timer = 0;
        flag = false;
        mySpriteRenderer.enabled = flag;
        myCollider2D.enabled = flag;
    }
    void FixedUpdate()
    {
        if (MyVariables.currentTime < timer)
        {
            return;
        }
        flag = !flag;
        if (flag)
        {
            timer = MyVariables.currentTime + 1;
        }
        else
        {
            timer = MyVariables.currentTime + 1.5f;
        }
        mySpriteRenderer.enabled = flag;
        myCollider2D.enabled = flag;
    }
}
