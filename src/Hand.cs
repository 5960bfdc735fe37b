/*
 * Forwards the hand's close and open actions to Hero.script: closing starts MoveBack, and opening
 * calls RotateOnStart, which resets the hero.
 */
using UnityEngine;

public class Hand : MonoBehaviour
{
    public void CloseHand()
    {
        Hero.script.MoveBack();
    }
    public void OpenHand()
    {
        Hero.script.RotateOnStart();
    }
}
