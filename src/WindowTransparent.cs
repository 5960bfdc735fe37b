/*
 * Fades a window whose object hides itself at startup. Show reactivates it and fades from alpha 0
 * to 1 at 2 per unscaled second, and Hide fades it out and deactivates it. The shared
 * GraphicRaycaster is off for the length of each fade. Hero uses it for the losing window, and
 * Level holds the ending and learning screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowTransparent : MonoBehaviour
{
    const int SPEED_ALPHA = 2;
    CanvasGroup myCanvasGroup;

    void Awake()
    {
        myCanvasGroup = GetComponent<CanvasGroup>();
        // Hiding in Awake makes the window start invisible, so Show must reactivate it before its
        // coroutine can run.
        gameObject.SetActive(false);
    }
    public void Hide()
    {
        MyVariables.script.myGraphicRaycaster.enabled = false;
        // Unlike WindowMove, neither Hide nor Show stops the other's coroutine.
        StartCoroutine("HideCoroutine");
    }
    public void Show()
    {
        MyVariables.script.myGraphicRaycaster.enabled = false;
        gameObject.SetActive(true);
        // Alpha is reset so each Show fades in from fully transparent.
        myCanvasGroup.alpha = 0;
        StartCoroutine("ShowCoroutine");
    }
    IEnumerator HideCoroutine()
    {
        while (true)
        {
            yield return null;
            myCanvasGroup.alpha -= SPEED_ALPHA * MyVariables.deltaTimeUnscaled;
            if (myCanvasGroup.alpha == 0)
            {
                // Deactivating here also ends this coroutine; clicks are re-enabled for the rest
                // of the UI.
                gameObject.SetActive(false);
                MyVariables.script.myGraphicRaycaster.enabled = true;
                yield break;
            }
        }
    }
    IEnumerator ShowCoroutine()
    {
        while (true)
        {
            yield return null;
            myCanvasGroup.alpha += SPEED_ALPHA * MyVariables.deltaTimeUnscaled;
            if (myCanvasGroup.alpha == 1)
            {
                MyVariables.script.myGraphicRaycaster.enabled = true;
                yield break;
            }
        }
    }
}
