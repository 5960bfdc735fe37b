/*
 * Keeps static clocks and frame deltas that freeze during long frames, and offers an exit action.
 * Game uses currentTime for its timing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyVariables : MonoBehaviour
{
	public static MyVariables script;
	
	public static float deltaTime;
	public static float deltaTimeUnscaled;

	public static float currentTimeReal = 0;
	public static float currentTime = 0;
	public static float currentTimeUnscaled = 0;
	
	public GraphicRaycaster myGraphicRaycaster;
	public Vector3 VECTOR3_ZERO;
	
	public static Quaternion nullQuaternion = Quaternion.identity;

	void Start()
	{
		script = this;
	}
	
	void Update()
	{
		currentTimeReal = Time.time;
		deltaTime = Time.deltaTime;
		deltaTimeUnscaled = Time.unscaledDeltaTime;
		// Any frame longer than 0.33 seconds, such as a 0.5 second hitch, counts as zero time, so
		// timers don't jump ahead.
		if (deltaTimeUnscaled > 0.33f)
		{
			deltaTime = 0;
			deltaTimeUnscaled = 0;
		} else
		{
			currentTime += deltaTime;
			currentTimeUnscaled += deltaTimeUnscaled;
		}
	}
	
	public void ExitGame()
	{
		Application.Quit();
	}
	
	
}
