/*
 * Moves the player by device tilt and handles what follows a trigger contact. Update adds a
 * velocity built from averaged accelerometer readings. A contact freezes time and either pulls the
 * hero into a portal or counts a death and shows the losing window. ShowHand then places the hand,
 * and MoveBack runs GoBack, which carries the hero back to Level.script.heroPos; after a portal it
 * loads the next level on the way. The hand's open action calls Reset to resume play. StartLevel
 * enters the same GoBack path when a level begins.
 */
using UnityEngine;
using System.Collections;

public class Hero : MonoBehaviour
{
    public GameObject hand;
    public GameObject deathAnimation;
    public WindowTransparent losingWindow;
    public bool stop;
    public Vector2 myPosition;
    public UnityEngine.UI.Text textArea;
    public UnityEngine.UI.Text deathText;
    public float dyPortal { get; set; }
    public static Hero script;
    public Transform myTransform;
    public Transform handTransform;

    SpriteRenderer mySpriteRenderer;
    Vector2 delta;
    Vector3 rotate;
    Animator animatorHand;
    const float DELTA_SPEED = 30;
    float speed;
    bool nextLevel;
    bool ad;
    int deaths;

    void Awake()
    {
        script = this;
        myTransform = transform;
        handTransform = hand.transform;
        mySpriteRenderer = GetComponent<SpriteRenderer>();
        animatorHand = hand.GetComponent<Animator>();
        // The hero starts inactive. Level.StartLevel activates it before calling StartLevel.
        gameObject.SetActive(false);
        deaths = PlayerPrefs.GetInt("death");
    }
    /// <summary>
    /// Resumes normal play: restores the time scale, puts the hero on the spawn point, zeroes the
    /// velocity and ends any running movement coroutine.
    /// </summary>
    public void Reset()
    {
        Time.timeScale = 1;
        myPosition = Level.script.heroPos;
        myTransform.position = myPosition;
        stop = false;
        delta.x = 0;
        delta.y = 0;
        StopAllCoroutines();
    }
    void Update()
    {
        if (stop)
        {
            return;
        }
        GetInfo();
        myPosition += delta * MyVariables.deltaTime;
        myTransform.position = myPosition;
    }
    /// <summary>
    /// Tilt on each axis is clamped to ±0.4 and added to the velocity at 30 per unscaled second per
    /// unit of tilt. Velocity is capped at ±4 per axis. Example: tilt x 0.7 becomes 0.4; with a
    /// 0.02 s frame speedDelta is 0.6, so delta.x grows by 0.24.
    /// </summary>
    void GetInfo()
    {
        float speedDelta = MyVariables.deltaTimeUnscaled * DELTA_SPEED;
        Vector3 acceleration = Accel();
        float x = acceleration.x;
        float y = acceleration.y;
        if (x > 0.4f)
        {
            x = 0.4f;
        }
        else if (x < -0.4f)
        {
            x = -0.4f;
        }
        if (y > 0.4f)
        {
            y = 0.4f;
        }
        else if (y < -0.4f)
        {
            y = -0.4f;
        }
        delta.x += x * speedDelta;
        delta.y += y * speedDelta;
        if (delta.x > 4)
        {
            delta.x = 4;
        }
        else if (delta.x < -4)
        {
            delta.x = -4;
        }
        if (delta.y > 4)
        {
            delta.y = 4;
        }
        else if (delta.y < -4)
        {
            delta.y = -4;
        }
        // The hero faces its direction of travel. Atan2(0,0) is 0, so a still hero faces +x.
        rotate.z = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
        myTransform.eulerAngles = rotate;
    }
    /// <summary>
    /// Returns the time-weighted mean of the acceleration events since the last frame: each reading
    /// is weighted by its deltaTime, and the sum is divided by the total time. With no events,
    /// period stays 0 and zero is returned, which leaves the velocity unchanged.
    /// </summary>
    Vector3 Accel()
    {
        Vector3 accel = Vector3.zero;
        float period = 0;

        foreach (AccelerationEvent evnt in Input.accelerationEvents)
        {
            accel += evnt.acceleration * evnt.deltaTime;
            period += evnt.deltaTime;
        }
        if (period > 0)
        {
            accel *= 1 / period;
        }
        return accel;
    }
    /// <summary>
    /// The stop check lets only the first contact count until Reset clears it. Time scale 0 freezes
    /// scaled motion, so the portal and return movements run on unscaled time.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (stop)
        {
            return;
        }
        Time.timeScale = 0;
        stop = true;
        if (collider.tag == "PORTAL")
        {
            // The saved level only rises, and it is never set to MAX_LEVEL itself.
            int savedLevel = PlayerPrefs.GetInt("level");
            Level.script.number++;
            if (Level.script.number > savedLevel && Level.script.number < Level.MAX_LEVEL)
            {
                PlayerPrefs.SetInt("level", Level.script.number);
            }
            // dyPortal is how far the spawn point lay below this level's yMax. Spawn later places
            // the hero at y = -dyPortal.
            dyPortal = Level.script.yMax - Level.script.heroPos.y;
            StartCoroutine(PortalCoroutine(collider.transform.position));
            // Both coroutines run together: one pulls the hero into the portal, and the other
            // spins it at 360 degrees per unscaled second. StopAllCoroutines in PortalCoroutine
            // ends the spin on arrival.
            StartCoroutine(RotateCoroutine());
        }
        else
        {
            deaths++;
            PlayerPrefs.SetInt("death", deaths);
            deathText.text = deaths.ToString();
            mySpriteRenderer.enabled = false;
            deathAnimation.SetActive(true);
            losingWindow.Show();
        }
    }
    /// <summary>
    /// Sets ad so that GoBack requests one interstitial halfway back, then shows the hand where the
    /// hero died.
    /// </summary>
    public void Revive()
    {
        ad = true;
        ShowHand();
    }
    /// <summary>
    /// Moves straight to the portal at 5 units per unscaled second. Dividing dx and dy by dz/speed
    /// rescales the offset to length speed: an offset (3,4) gives dz 5 and a velocity of (3,4).
    /// When one step would reach or pass the portal, the hero snaps onto it.
    /// </summary>
    IEnumerator PortalCoroutine(Vector2 portalPosition)
    {
        while (true)
        {
            yield return null;
            float dz = Vector2.Distance(myPosition, portalPosition);
            float speed = 5;
            float step = speed * MyVariables.deltaTimeUnscaled;
            if (step >= dz)
            {
                myPosition = portalPosition;
                myTransform.position = myPosition;
                StopAllCoroutines();
                // The return target keeps the portal's x and takes yMax as y. GoBack heads there
                // first, and LoadGame may then move heroPos.
                Level.script.heroPos.x = myPosition.x;
                Level.script.heroPos.y = Level.script.yMax;
                // nextLevel tells GoBack to load the following level on arrival instead of
                // stopping.
                nextLevel = true;
                ShowHand();
                yield break;
            }
            float dx = portalPosition.x - myPosition.x;
            float dy = portalPosition.y - myPosition.y;
            dz /= speed;
            dx /= dz;
            dy /= dz;
            myPosition.x += dx * MyVariables.deltaTimeUnscaled;
            myPosition.y += dy * MyVariables.deltaTimeUnscaled;
            myTransform.position = myPosition;
        }
    }
    IEnumerator RotateCoroutine()
    {
        while (true)
        {
            yield return null;
            rotate.z += MyVariables.deltaTimeUnscaled * 360;
            myTransform.eulerAngles = rotate;
        }
    }
    public void ShowHand()
    {
        mySpriteRenderer.enabled = true;
        deathAnimation.SetActive(false);
        hand.SetActive(true);
        handTransform.position = myPosition;
        animatorHand.SetInteger("flag", 0);
        animatorHand.SetTime(0);
    }
    /// <summary>
    /// speed is set equal to the distance, so each leg of the return takes about one unscaled
    /// second, however far away the hero is.
    /// </summary>
    public void MoveBack()
    {
        animatorHand.SetInteger("flag", 1);
        speed = Vector2.Distance(myPosition, Level.script.heroPos);
        StartCoroutine("GoBack");
    }
    IEnumerator GoBack()
    {
        while (true)
        {
            yield return null;
            float dz = Vector2.Distance(myPosition, Level.script.heroPos);
            float step = speed * MyVariables.deltaTimeUnscaled;
            // This triggers once the hero is within half of the leg's distance of the target. Adv
            // clears ad, so only one request is made per revive.
            if (ad && dz <= speed / 2)
            {
                Adv();
            }
            if (step >= dz)
            {
                if (nextLevel)
                {
                    nextLevel = false;
                    // After the last level, the hand is hidden, the ending screen is shown and
                    // GoBack ends without resuming play.
                    if (Level.script.number == Level.MAX_LEVEL)
                    {
                        handTransform.gameObject.SetActive(false);
                        Level.script.endingScreen.Show();
                        yield break;
                    }
                    // LoadGame re-places the pooled objects, and an enabled Spawn moves heroPos
                    // and the hero. Recomputing speed makes the second leg also take about one
                    // second.
                    Level.script.LoadGame();
                    textArea.text = Level.script.number.ToString();
                    speed = Vector2.Distance(myPosition, Level.script.heroPos);
                }
                else
                {
                    // On arrival at the start point, the hand animator gets flag 2 and the hero
                    // turns toward the current tilt. stop stays true until Reset.
                    speed = 0;
                    myPosition.x = Level.script.heroPos.x;
                    myPosition.y = Level.script.heroPos.y;
                    myTransform.position = myPosition;
                    handTransform.position = myPosition;
                    animatorHand.SetInteger("flag", 2);
                    rotate.z = Mathf.Atan2(Input.acceleration.y,Input.acceleration.x) * Mathf.Rad2Deg;
                    myTransform.eulerAngles = rotate;
                    yield break;
                }
            }
            else
            {
                // This uses the same length-normalised step as PortalCoroutine, and the hand moves
                // with the hero.
                float dx = Level.script.heroPos.x - myPosition.x;
                float dy = Level.script.heroPos.y - myPosition.y;
                dz /= speed;
                dx /= dz;
                dy /= dz;
                myPosition.x += dx * MyVariables.deltaTimeUnscaled;
                myPosition.y += dy * MyVariables.deltaTimeUnscaled;
                myTransform.position = myPosition;
                handTransform.position = myPosition;
            }
        }
    }
    /// <summary>
    /// Enters a level through the same return path as a revive. The hero is frozen, the hand gets
    /// the flag that MoveBack sets, and GoBack carries the hero from where Spawn put it to heroPos.
    /// </summary>
    public void StartLevel()
    {
        stop = true;
        textArea.text = Level.script.number.ToString();
        mySpriteRenderer.enabled = true;
        deathAnimation.SetActive(false);
        hand.SetActive(true);
        animatorHand.SetInteger("flag", 1);
        speed = Vector2.Distance(myPosition, Level.script.heroPos);
        StartCoroutine("GoBack");
    }
    public void RotateOnStart()
    {
        Reset();
    }
    void Adv()
    {
        Ad.script.ShowInterstitial();
        ad = false;
    }
}
