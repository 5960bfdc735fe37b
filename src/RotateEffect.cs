using UnityEngine;

public class RotateEffect : MonoBehaviour
{
	public float speed;

	private Vector3 rotating;
	private Transform myTransform;

	// Use this for initialization
	void Awake ()
	{
		myTransform = transform;
	}
	// Update is called once per frame
	void Update () 
	{
		// Uses the unscaled delta, unlike the level pieces, which use MyVariables.deltaTime.
		rotating.z += speed*MyVariables.deltaTimeUnscaled;
		myTransform.eulerAngles = rotating;
	}
}
