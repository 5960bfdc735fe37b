/*
 * Rotates an object about z, starting from an angle read from the level data. When enabled, it
 * reads a speed, a starting angle and a count. For a cross, the count sets the first child's x
 * offset. For a big circle, nothing is done with it. Otherwise it sets how many children are
 * shown.
 */
using UnityEngine;
using System.Globalization;

public class Rotating : MonoBehaviour
{
	public bool isCross;
	public bool isBigCircle;
	public bool isNode;

	public Transform myTransform;
	public Vector3 rotatingStarting;
	public Vector3 rotatingCurrent;
	public float speed;
	public float count;
	
	void Awake ()
	{
		myTransform = transform; 
	}

	void OnEnable ()
	{
		// This sets the level's node flag before any values are read.
		Level.script.isNode = isNode;
		speed = float.Parse (Level.script.ReadFile (), CultureInfo.InvariantCulture);
		rotatingStarting.z = float.Parse (Level.script.ReadFile (), CultureInfo.InvariantCulture);
		count = float.Parse (Level.script.ReadFile (), CultureInfo.InvariantCulture);
		rotatingCurrent = rotatingStarting;

		if (isCross)
		{
			myTransform.GetChild (0).gameObject.SetActive (true);
			Vector2 pos;
			pos.x = count;
			pos.y = 0;
			myTransform.GetChild (0).localPosition = pos;
		}
		else if (isBigCircle)
		{

		}
		else
		{
			// Casting truncates the value, so 2.7 shows two children, and the total is capped at
			// the child count.
			int n = (int)count;
			if (n > myTransform.childCount)
			{
				n = myTransform.childCount;
			}
			for (int i = 0; i < n; i++)
			{
				myTransform.GetChild (i).gameObject.SetActive (true);
			}
			for (int i = n; i < myTransform.childCount; i++)
			{
				myTransform.GetChild (i).gameObject.SetActive (false);
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// The angle grows from the starting value, which is restored on each enable, at speed
		// degrees per second of scaled time.
		rotatingCurrent.z += speed*MyVariables.deltaTime;
		myTransform.eulerAngles = rotatingCurrent;
	}
}
