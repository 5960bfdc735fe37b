using UnityEngine;

public class RotateBar : MonoBehaviour
{
	private Transform myTransform;

	// Use this for initialization
	void Start ()
	{
		myTransform = transform; 
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Overwrites the rotation every frame, so the bar only mirrors Game.script.angle.
		myTransform.eulerAngles = Game.script.angle;
	}
}
