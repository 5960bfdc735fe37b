/*
 * Builds a chain that extends and retracts along its local x axis. When enabled, it reads a speed,
 * a start delay and a segment count from the level data, shows that many children and hides the
 * rest. Once the delay has passed, the segments slide out to their stops and then retract back to
 * zero, over and over.
 */
using UnityEngine;
using System.Globalization;

public class Chain : MonoBehaviour {
	
	private Transform myTransform;

	public float rotating;
	public float speed;
	public int count;

	private int direction;
	private float timer;
	private float retractFrom;
	
	void Awake ()
	{
		myTransform = transform;
	}

	void OnEnable ()
	{
		// The three reads must stay in this order, speed then delay then count, because each call
		// to ReadFile consumes the next value.
		speed = float.Parse (Level.script.ReadFile (), CultureInfo.InvariantCulture);
		rotating = float.Parse (Level.script.ReadFile (), CultureInfo.InvariantCulture);
		count = int.Parse (Level.script.ReadFile ());

		for (int i = 0; i < count; i++)
		{
			// The count must not exceed the number of children, since GetChild fails for an index
			// past the last child.
			Transform child = myTransform.GetChild (i);
			child.gameObject.SetActive (true);
			child.localPosition = Vector2.zero;
		}
		for (int i = count; i < myTransform.childCount; i++)
		{
			myTransform.GetChild (i).gameObject.SetActive (false);
		}
		direction = 1;
		// The delay applies only once per enable, because nothing else ever resets timer.
		timer = MyVariables.currentTime + rotating;
	}

	// Update is called once per frame
	void Update ()
	{
		if (timer > MyVariables.currentTime)
		{
			return;
		}
		float dist = speed * MyVariables.deltaTime;
		if (direction > 0)
		{
			for (int i = 0; i < count; i++)
			{
				Transform child = myTransform.GetChild (i);
				Vector2 childPos = child.localPosition;
				childPos.x += dist;
				// Segment i stops at x = i, so count 3 ends with segments at 0, 1 and 2.
				if (childPos.x >= i)
				{
					childPos.x = i;
					// All segments move at the same speed from 0, so the last one arrives last and
					// marks the end of extension.
					if (i == count - 1)
					{
						direction = -1;
						// Only segments with index >= retractFrom move back, and it shrinks by dist each
						// frame. With count 3, segment 2 retracts alone until it drops below 1,
						// then joins segment 1 at x = 1.
						retractFrom = count - 1;
					}
				}
				child.localPosition = childPos;
			}
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				if (i >= retractFrom)
				{
					Transform child = myTransform.GetChild (i);
					Vector2 childPos = child.localPosition;
					childPos.x -= dist;
					if (childPos.x <= 0)
					{
						childPos.x = 0;
						// Extension starts again only after the last segment is back at 0.
						if (i == count - 1)
						{
							direction = 1;
						}
					}
					child.localPosition = childPos;
				}
			}
			retractFrom -= dist;
		}
	}
}
