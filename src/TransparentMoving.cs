/*
 * Floats a sprite upward at 2 units and fades it at 1 alpha per MyVariables.deltaTime second, so
 * it deactivates itself about one second after each enable.
 */
using UnityEngine;

public class TransparentMoving : MonoBehaviour
{
	private SpriteRenderer mySpriteRenderer;
	private GameObject myGameObject;
	private Transform myTransform;
	private Vector2 pos;
	private Color myColor;

	private void Awake()
	{
		myGameObject = gameObject;
		mySpriteRenderer = GetComponent<SpriteRenderer>();
		myTransform = transform;
		myColor = Color.white;
	}
	private void OnEnable()
	{
		// The start point and full opacity are taken at each enable, so a reused copy restarts
		// from its new position.
		pos = myTransform.position;
		myColor.a = 1;
	}
	private void Update()
	{
		pos.y += 2 * MyVariables.deltaTime;
		myColor.a -= 1 * MyVariables.deltaTime;
		mySpriteRenderer.color = myColor;
		myTransform.position = pos;
        if (myColor.a <= 0)
        {
            myGameObject.SetActive(false);
        }
    }
}
