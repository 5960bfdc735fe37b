/*
 * Editor helpers that search the whole scene: Start hides MobileB images, and context-menu actions
 * change text fonts or report window scales.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
	public Font myFont;
	
	void Start()
	{
	 	GameObject[] objects = FindObjectsOfType<GameObject>();
		 foreach (GameObject obj in objects)
		 {
			// Names must be longer than 8 characters and start with "MobileB"; their Image becomes
			// fully transparent.
			if (obj.name.Length > 8 && obj.name.Substring(0, 7) == "MobileB")
			obj.GetComponent<Image> ().color = new Color(0, 0, 0, 0);
		 }
	}
	
	[ContextMenu("CheckMark")]
	void FindAllTextes()
	{
		GameObject[] objects = FindObjectsOfType<GameObject>();
		 foreach (GameObject obj in objects)
		 {
			if (obj.GetComponent<Text> ())
			{
				 obj.GetComponent<Text> ().font = myFont;
				 // After the font is swapped, only text at size 37 shrinks to 28; other sizes keep
				 // their value.
				 if (obj.GetComponent<Text> ().fontSize == 37)
				 obj.GetComponent<Text> ().fontSize = 28;
			}
		 }
	}
	
	[ContextMenu("FindAllpluses")]
	void FindAllpluses()
	{
		GameObject[] objects = FindObjectsOfType<GameObject>();
		 foreach (GameObject obj in objects)
		 {
			if (obj.name.Length > 5 && obj.name.Substring(0, 5) == "Value")
			{
			}
		 }
	}
	
	[ContextMenu("ClearSizes")]
	void ClearSizes()
	{
		GameObject[] objects = FindObjectsOfType<GameObject>();
		 foreach (GameObject obj in objects)
		 {
			if (obj.GetComponent<WindowMove> ())
			{
				// Any WindowMove object whose local scale is not 1.2, 1.2, 1 is printed to the
				// console, and nothing is changed.
				var scale = new Vector3(1.2f, 1.2f, 1f);
				if (obj.transform.localScale != scale) print (obj);
			}
		 }
	}
}
