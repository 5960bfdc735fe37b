/*
 * Fades a UI window in or out through its CanvasGroup at 2 alpha per unscaled second. The shared
 * GraphicRaycaster stays off during each fade so that clicks cannot land mid-transition. Show and
 * Hide stop the opposite coroutine before starting their own. After hiding, the window deactivates
 * and shows nextWindow if one is set, which lets windows hand over to each other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowMove : MonoBehaviour
{
    const int SPEED_ALPHA = 2;
    CanvasGroup myCanvasGroup;

    public WindowMove nextWindow { get; set; }

    void Start()
    {
        myCanvasGroup = GetComponent<CanvasGroup>();
        myCanvasGroup.alpha = 0;
    }
    public void Show()
    {
        // Activating first is required, since a coroutine cannot start on an inactive object.
        gameObject.SetActive(true);
        MyVariables.script.myGraphicRaycaster.enabled = false;
        // Stopping by name works only because the coroutines are started by name.
        StopCoroutine("HideCoroutine");
        StartCoroutine("ShowCoroutine");
    }
    public void Hide()
    {
        MyVariables.script.myGraphicRaycaster.enabled = false;
        StopCoroutine("ShowCoroutine");
        StartCoroutine("HideCoroutine");
    }
    IEnumerator ShowCoroutine()
    {
        while (true)
        {
            yield return null;
            myCanvasGroup.alpha += SPEED_ALPHA * MyVariables.deltaTimeUnscaled;
            // Alpha is clamped to 1 and clicks are re-enabled only when the fade completes.
            if (myCanvasGroup.alpha >= 1)
            {
                myCanvasGroup.alpha = 1;
                MyVariables.script.myGraphicRaycaster.enabled = true;
                yield break;
            }
        }
    }
    IEnumerator HideCoroutine()
    {
        while (true)
        {
            yield return null;
            myCanvasGroup.alpha -= SPEED_ALPHA * MyVariables.deltaTimeUnscaled;
            if (myCanvasGroup.alpha <= 0)
            {
                myCanvasGroup.alpha = 0;
                gameObject.SetActive(false);
                // The link is used once and cleared, so a later Hide does not reopen the same
                // window.
                if(nextWindow != null)
                {
                    nextWindow.Show();
                    nextWindow = null;
                }
                MyVariables.script.myGraphicRaycaster.enabled = true;
                yield break;
            }
        }
    }
}
