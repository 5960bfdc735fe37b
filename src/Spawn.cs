/*
 * When enabled, marks the level's start point: it stores its position as Level.heroPos and places
 * the hero, hand and camera at its x. The y is two camera heights below zero, or -dyPortal after a
 * portal, and Hero's return movement then carries the hero up to the spawn.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{
    void OnEnable()
    {
        Level.script.heroPos = transform.position;
        Hero.script.myPosition.x = Level.script.heroPos.x;
        Hero.script.myPosition.y = -CameraScript.script.height * 2;
        // dyPortal stays 0 until the hero enters a portal.
        if(Hero.script.dyPortal != 0)
        {
            Hero.script.myPosition.y = -Hero.script.dyPortal;
        }
        Hero.script.myTransform.position = Hero.script.myPosition;
        Hero.script.handTransform.position = Hero.script.myPosition;
        Vector3 p = CameraScript.script.myTransform.position;
        p.x = Hero.script.myPosition.x;
        p.y = Hero.script.myPosition.y;
        CameraScript.script.myTransform.position = p;
    }
}
