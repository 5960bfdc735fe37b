/*
 * Each frame, after other updates, centres the main camera on Hero.script.myPosition and shifts
 * two sky layers by a fraction of the camera's move, which gives a parallax effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Camera))]
public class CameraScript : MonoBehaviour
{
    public static CameraScript script;
    public int height;
    public Transform sky0;
    public Transform sky1;
    public Transform myTransform;
    public EventSystem myEventSystem;
    public Camera myCamera;

    void Awake()
    {
        script = this;
        myCamera = Camera.main;
        // height is the orthographic half-height rounded down, plus one. Level and Spawn use it as
        // a vertical margin.
        height = (int)myCamera.orthographicSize + 1;
        myTransform = myCamera.transform;
    }
    void LateUpdate()
    {
        Vector3 pos = myTransform.position;
        Vector2 pos2 = pos;
        pos.x = Hero.script.myPosition.x;
        pos.y = Hero.script.myPosition.y;
        myTransform.position = pos;
        // pos2 becomes the old position minus the new one, so the skies move against the camera. A
        // camera step of +2 in x translates sky0 by -0.1 and sky1 by -0.2.
        pos2.x -= pos.x;
        pos2.y -= pos.y;
        sky0.transform.Translate(pos2 * 0.05f);
        sky1.transform.Translate(pos2 * 0.1f);
    }
}
