// Stand-in for Unity's engine (UnityEngine): time, input fed by the host, the application, saved
// preferences, the log, sound, animation, rendering and immediate-mode GUI, as the scripts call them.
// Nothing is drawn or heard: renderers, sources and animators keep the state that the scripts set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public const float frameTime = 1f / 60f;
        public static float timeScale = 1;
        public static float fixedDeltaTime = frameTime;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            // Unity measures deltaTime from the real length of the frame; here every frame lasts
            // frameTime scaled by timeScale, and realtimeSinceStartup grows by frameTime unscaled
            // instead of following the wall clock.
            deltaTime = frameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frameTime;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = time = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        Space,
        F,
        LeftControl,
        RightControl
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static List<Touch> touchList = new List<Touch>();
        static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static float horizontal;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Count; } }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Any axis name but Horizontal gives 0 here, where Unity throws for an axis that is not
        /// set up; the fed value is returned as is, without the smoothing Unity applies to keyboard
        /// axes.
        /// </summary>
        public static float GetAxis(string axis) { return axis == "Horizontal" ? horizontal : 0; }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }

        // What the host feeds in before a frame; a key, a tap and a button edge last one frame.
        public static void PressKey(KeyCode key) { keys.Add(key); }
        public static void SetAxis(float value) { horizontal = value; }
        public static void Tap(Vector2 position) { touchList.Add(new Touch { position = position, phase = TouchPhase.Began }); }
        public static void MoveMouse(Vector2 position) { mousePosition = position; }

        public static void MouseButton(int button, bool pressed)
        {
            down[button] = pressed && !held[button];
            up[button] = !pressed && held[button];
            held[button] = pressed;
        }

        internal static void EndFrame()
        {
            keys.Clear();
            touchList.Clear();
            down = new bool[3];
            up = new bool[3];
        }

        internal static void Reset()
        {
            EndFrame();
            held = new bool[3];
            horizontal = 0;
            mousePosition = new Vector3(-1e6f, -1e6f);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        LinuxPlayer
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string persistentDataPath = ".";
        /// <summary>
        /// These are fixed answers, where Unity reports whether it runs in the editor and on which
        /// platform.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        // Read by the host, which ends its loop.
        public static bool quitRequested { get; internal set; }

        public static void Quit() { quitRequested = true; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    // Kept in a file under persistentDataPath.
    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Load()
        {
            var values = new Dictionary<string, string>();
            foreach (string line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
            {
                int tab = line.IndexOf('\t');
                values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
            return values;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Load().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            var values = Load();
            values[key] = value;
            // Unity holds changes in memory until PlayerPrefs.Save or quit; this stub rewrites the
            // whole file on each SetString.
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    // Keeps the parameters that the scripts set; a trigger stays set.
    public class Animator : Behaviour
    {
        public Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetTrigger(string name) { values[name] = true; }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        Material shared;
        public int sortingOrder;

        public Material material { get { return shared ?? (shared = new Material()); } set { shared = value; } }

        // Blank placeholder art: a sprite is one unit square, sized by its transform.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time;
    }

    public class Camera : Behaviour { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is dropped; Unity keeps it in the texture's depth property.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static int depth;

        // The labels drawn in the last frame, for the host's screen.
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    // Forwards to the active social platform.
    public static class Social
    {
        /// <summary>
        /// This is null until the host sets it, so the calls below throw NullReferenceException
        /// before that; Unity supplies a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
    }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    // Only so that MainManager's and UiWindow's "using" compiles: no script calls it.
    public static class SceneManager { }
}
