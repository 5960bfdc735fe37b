/*
 * Runs the main menu: it unlocks level buttons up to the saved progress, restores the saved screen
 * orientation, and picks Russian or English labels from the system language. Update also advances
 * a rotation angle that other code can read through the static script reference.
 */
using UnityEngine;
using UnityEngine.UI; 

public class Game : MonoBehaviour
{
	public WindowMove menu;
	public static int level;
	public Button[] array = new Button[0];
	public GameObject[] LanguageRus = new GameObject[0];
	public GameObject[] LanguageEng = new GameObject[0];
	public static Game script;
	public Toggle screenToggle;
	public bool reversed {get;set;}
	
	public Vector3 angle;
	private float timer;
	private bool flag;
	
	void Update()
	{
		// Steps only when the shared game clock reaches the timer, so the angle freezes whenever
		// MyVariables stops advancing currentTime.
		if (MyVariables.currentTime < timer) return;
		
		// The wait alternates between 0.05 and 0.25 seconds, starting with 0.05 because flag
		// begins false, so the angle jumps twice every 0.3 seconds, and 16 steps of 22.5 degrees
		// make a full turn.
		if (flag) timer = MyVariables.currentTime + 0.25f;
		else timer = MyVariables.currentTime + 0.05f;
		flag = !flag;
		angle.z += 22.5f;
	}
	
	void Start()
	{
		// Set before the menu check so the static reference exists even in scenes without a menu.
		script = this;
		if (menu == null) return;
		
		CheckButtons();
		menu.Show();
		reversed = false;
		// A saved value of 1 means reversed; ReversedScreen then writes the same value back and
		// applies the orientation.
		if (PlayerPrefs.GetInt("screen") == 1)
			reversed = true;
		screenToggle.isOn = reversed;
		ReversedScreen();
		Language();
	}
	
	public void CheckButtons()
	{
		level = PlayerPrefs.GetInt("level");
		if (level == 0) 
		{
			PlayerPrefs.SetInt("level", 1);
			level = 1;
		}
		// Any saved level at or above Level.MAX_LEVEL becomes 36.
		if (level >= Level.MAX_LEVEL) level = 36;
		
		// Button 0 is never enabled, and array needs at least level + 1 entries.
		for(int i=1; i<=level; i++)
		{
			array[i].interactable = true;
		}
	}
	
	public void OpenLink(string txt)
	{
		Application.OpenURL(txt);
	}

	public void ReversedScreen()
	{
		if (!reversed)
		{
			PlayerPrefs.SetInt("screen", 0);
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
		else 
		{
			PlayerPrefs.SetInt("screen", 1);
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
	}

	void Language()
	{
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			for (int i = 0; i < LanguageEng.Length; i++)
			{
				var go = LanguageEng [i];
				// The loop stops at the first empty entry, so later labels stay visible.
				if (!go) return;
				
				go.SetActive (false);
				var par = go.transform.parent;
				// The parent Button now highlights the Russian label at the same index, which
				// replaces the hidden English one.
				if (par && par.GetComponent<Button> ()) 
				par.GetComponent<Button> ().targetGraphic = LanguageRus [i].GetComponent<Graphic> ();
			}
		} else
		{
			for (int i = 0; i < LanguageRus.Length; i++)
				LanguageRus [i].SetActive (false);
		}
	}
}
