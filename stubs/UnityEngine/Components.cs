// Stand-in for Unity's built-in components, assets and services: only the members that the game's
// scripts call, and the few the host needs (marked "Host"). Nothing is drawn or played aloud.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string property, Color color) => colors[property] = color;
        public Color GetColor(string property) => colors.GetValueOrDefault(property);
    }

    public class Renderer : Behaviour
    {
        Material own;
        public Material material => own ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>A trigger box of size under its object's world position, rotation and scale.</summary>
    public class Collider2D : Behaviour
    {
        /// <summary>Host: the box's size.</summary>
        public Vector2 size = new Vector2(1, 1);

        /// <summary>This collider taken as a circle of its half size, against the other's box.</summary>
        internal bool Touches(Collider2D other)
        {
            Vector3 mine = transform.lossyScale, box = other.transform.lossyScale;
            float radius = Math.Max(Math.Abs(size.x * mine.x), Math.Abs(size.y * mine.y)) / 2;
            Vector3 d = Transform.Rotate(-other.transform.eulerAngles.z, transform.position - other.transform.position);
            float hx = Math.Abs(other.size.x * box.x) / 2, hy = Math.Abs(other.size.y * box.y) / 2;
            return Vector2.Distance(d, new Vector2(Math.Clamp(d.x, -hx, hx), Math.Clamp(d.y, -hy, hy))) <= radius;
        }
    }

    /// <summary>One int parameter; AddEvent stands for a clip's animation event.</summary>
    public class Animator : Behaviour
    {
        readonly List<(int state, float time, string message)> events = new List<(int, float, string)>();
        int state;
        float clock;

        public void SetInteger(string name, int value)
        {
            if (value != state)
            {
                state = value;
                clock = 0;
            }
        }
        public void SetTime(double time) => clock = (float)time;
        /// <summary>Host: while the parameter holds state, once clip time passes time, message is sent.</summary>
        public void AddEvent(int state, float time, string message) => events.Add((state, time, message));
        internal void Advance(float dt)
        {
            int was = state;
            float from = clock;
            clock += dt;
            foreach (var e in events.Where(e => e.state == was && from < e.time && clock >= e.time).ToList())
            {
                if (state == was && Live)
                {
                    gameObject.SendMessage(e.message);
                }
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Gives the first Camera component of any tag, enabled or not. Unity's Camera.main gives
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault();
    }

    public class CanvasGroup : Component
    {
        float value = 1;
        public float alpha { get => value; set => this.value = Math.Clamp(value, 0, 1); }
    }

    public class AudioClip : Object
    {
        public float length { get; }
        /// <summary>Host: a blank clip of the given length in seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays for the clip's length of unscaled time; paused time is not counted.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float start;
        float pausedAt = -1;
        bool played;

        public bool isPlaying => played && pausedAt < 0 && clip != null && Time.unscaledTime - start < clip.length;
        public void Play()
        {
            (played, start, pausedAt) = (true, Time.unscaledTime, -1);
        }
        public void Pause()
        {
            if (pausedAt < 0)
            {
                pausedAt = Time.unscaledTime;
            }
        }
        public void UnPause()
        {
            if (pausedAt >= 0)
            {
                start += Time.unscaledTime - pausedAt;
                pausedAt = -1;
            }
        }
    }

    /// <summary>Kept in a file in the working folder, so preferences outlive a run.</summary>
    public static class PlayerPrefs
    {
        const string FILE = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> All => values ??= File.Exists(FILE)
            ? File.ReadAllLines(FILE).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();
        public static int GetInt(string key) => int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
        public static string GetString(string key) => All.GetValueOrDefault(key, "");
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value)
        {
            All[key] = value;
            // Every set rewrites the whole file at once, whereas Unity writes preferences to disk
            // on PlayerPrefs.Save or when the application quits.
            File.WriteAllLines(FILE, All.Select(p => p.Key + "=" + p.Value));
        }
        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            File.Delete(FILE);
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host: an asset that Load gives for path.</summary>
        public static void Add(string path, Object asset) => assets[path] = asset;
        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object asset))
            {
                return asset;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>
        /// Does nothing here, while Unity unloads assets that are no longer referenced and returns
        /// an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public enum ScreenOrientation { LandscapeLeft, LandscapeRight }

    public static class Screen
    {
        static ScreenOrientation now;
        public static ScreenOrientation orientation
        {
            get => now;
            set
            {
                if (value != now)
                {
                    // Only prints the change, while Unity turns the device's screen.
                    Console.WriteLine("Screen orientation: " + value);
                }
                now = value;
            }
        }
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        /// <summary>Host: set by Quit.</summary>
        public static bool quitRequested;
        /// <summary>
        /// Any culture other than Russian reads as English here, while Unity's SystemLanguage
        /// covers many languages.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.InstalledUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
        /// <summary>
        /// Only prints the address, while Unity opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
        public static void Quit()
        {
            Console.WriteLine("The game quits.");
            quitRequested = true;
        }
    }
}
