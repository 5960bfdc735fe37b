/*
 * Runs a full-screen fade. On enable the image fades in at 2 per unscaled second, swaps menus once
 * opaque, then fades out and deactivates itself. flag alternates between runs: with flag false it
 * starts the level (or the learning screen for level 1) and shows the level menu; with flag true
 * it clears the level and returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Transition : MonoBehaviour
{
    public GameObject menuMain;
    public GameObject menuLevel;
    public GameObject menuLosing;
    bool flag;
    Image myImage;

    void Start()
    {
        myImage = GetComponent<Image>();
    }
    void OnEnable()
    {
        // colorTemp is passed by value, so each run starts from fully clear.
        StartCoroutine(ShowCoroutine(Color.clear, 2));
    }
    IEnumerator ShowCoroutine(Color colorTemp, int speed)
    {
        while (true)
        {
            yield return null;
            colorTemp.a += MyVariables.deltaTimeUnscaled * speed;
            if (speed > 0)
            {
                if (colorTemp.a >= 1)
                {
                    if(flag == false)
                    {
                        // Level 1 opens the learning screen instead of loading directly.
                        if (Level.script.number != 1)
                        {
                            Level.script.LoadGame();
                            Level.script.StartLevel();
                        }
                        else
                        {
                            Level.script.learningScreen.Show();
                        }
                    }
                    else
                    {
                        // Returning to the menu hides the losing menu, empties the pool and hides
                        // the hero and floor.
                        menuLosing.SetActive(false);
                        Pool.DisableAll();
                        Hero.script.gameObject.SetActive(false);
                        Level.script.floor.SetActive(false);
                    }
                    // With flag false, this hides the main menu and shows the level menu; with
                    // flag true, it does the reverse.
                    menuMain.SetActive(flag);
                    menuLevel.SetActive(!flag);
                    flag = !flag;
                    // Reversing speed makes the same loop fade back out, and the opaque branch is
                    // not reached again in this run.
                    speed = -speed;
                }
            }
            else
            {
                if (colorTemp.a <= 0)
                {
                    gameObject.SetActive(false);
                    yield break;
                }
            }
            myImage.color = colorTemp;
        }
    }
}
