/*
 * Builds a level from the text resource Levels/<number>. It clears the pool, reads the top height,
 * places pooled objects record by record until an *ENVIRONMENT* line, and then shows the floor
 * sprite Floors/<number>. Components enabled during placement, such as MovingObject and Wall, read
 * their own extra lines from the same reader through ReadFile, so the file layout depends on which
 * prefab each id stands for. StartLevel resets the skies and hands control to Hero.
 */
using UnityEngine;
using System.IO;
using System.Globalization;

public class Level : MonoBehaviour
{
    public const int MAX_LEVEL = 37;
    public static Level script;
    public Vector2 heroPos;
    public int number { get; set; }
    public GameObject floor;
    SpriteRenderer floorSprite;
    /// <summary>
    /// Это узел?
    /// Если true, то построит еще все объекты узла.
    /// </summary>
    public bool isNode;
    /// <summary>
    /// Максимальная высота взлета героя.
    /// </summary>
    public float yMax;
    Vector2 pos;
    Vector3 rotate;
    StringReader myFile;
    Sprite floorTexture;
    public WindowTransparent endingScreen;
    public WindowTransparent learningScreen;

    void Awake()
    {
        script = this;
        if (floor)
        {
            floorSprite = floor.GetComponent<SpriteRenderer>();
        }
    }
    public void LoadGame()
    {
        Pool.DisableAll();
        TextAsset levelAsset = Resources.Load("Levels/" + number) as TextAsset;
        myFile = new StringReader(levelAsset.text);
        // yMax is the first line plus CameraScript.height; with a first line of 40 and a height of
        // 6 it is 46.
        yMax = int.Parse(myFile.ReadLine());
        yMax += CameraScript.script.height;
        using (myFile)
        {
            while (true)
            {
                string text = myFile.ReadLine();
                if (text == "*ENVIRONMENT*")
                {
                    break;
                }
                Transform placed = PutObject(text);
                // isNode is set by a placed MovingObject's OnEnable while PutObject runs. When it
                // is true, the records up to *NODE* are parented to the placed object's first
                // child and placed at its origin, so they move with it.
                if (isNode)
                {
                    // Cleared before the children are read so that the flag applies to this one
                    // record.
                    isNode = false;
                    while (true)
                    {
                        text = myFile.ReadLine();
                        if (text == "*NODE*")
                        {
                            break;
                        }
                        Transform node = PutObject(text);
                        node.SetParent(placed.GetChild(0));
                        node.localPosition = MyVariables.script.VECTOR3_ZERO;
                    }
                }
            }
        }
        myFile.Close();
        floor.SetActive(true);
        floorTexture = Resources.Load<Sprite>("Floors/" + number);
        floorSprite.sprite = floorTexture;
    }
    public void StartLevel()
    {
        // The sky layers return to fixed start offsets so that parallax drift from earlier play
        // does not carry over.
        CameraScript.script.sky0.localPosition = new Vector3(230, 230, 1);
        CameraScript.script.sky1.localPosition = new Vector3(400, 400, 2);
        Hero.script.gameObject.SetActive(true);
        Hero.script.StartLevel();
    }
    /// <summary>
    /// A record is an id line (txt), then x, y and rotation lines, parsed with the invariant
    /// culture so that a dot is the decimal mark. The object is taken from the pool before the
    /// rotation line is read, so any lines an enabled component reads during GetFreeObject sit
    /// between y and rotation.
    /// </summary>
    Transform PutObject(string txt)
    {
        pos.x = float.Parse(myFile.ReadLine(), CultureInfo.InvariantCulture);
        pos.y = float.Parse(myFile.ReadLine(), CultureInfo.InvariantCulture);
        GameObject go = Pool.GetFreeObject(int.Parse(txt), pos);
        rotate.z = float.Parse(myFile.ReadLine(), CultureInfo.InvariantCulture);
        go.transform.eulerAngles = rotate;
        return go.transform;
    }
    public string ReadFile()
    {
        return myFile.ReadLine();
    }
}
