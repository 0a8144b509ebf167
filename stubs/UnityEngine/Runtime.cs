// Stand-in for the Unity 4.6 engine (UnityEngine), not the engine itself: time, input, the immediate
// GUI, screen, resources, levels and preferences, each backed by the host (Host.cs), which plays the
// part of the engine's player loop.
using System.Collections.Generic;

namespace UnityEngine
{
    // A frame is 1/60 s; time and deltaTime are scaled by timeScale, so 0 freezes them.
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime
        {
            get { return timeScale / 60f; }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode { A, D, F, I, J, K, L, U }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches
        {
            get { return Host.touches.ToArray(); }
        }

        public static bool GetKey(KeyCode key)
        {
            return Host.keys.Contains(key);
        }
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object found;
            Host.resources.TryGetValue(path, out found);
            return found;
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            Host.nextScene = name;
        }

        public static void LoadLevel(int index)
        {
            Host.nextScene = Host.sceneNames[index];
        }

        public static void Quit()
        {
            Host.quit = true;
        }

        public static void OpenURL(string url)
        {
            Host.url = url;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            ints.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public enum FontStyle { Normal, Bold }

    public enum TextAnchor { MiddleLeft, MiddleCenter }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public Font font;
        public TextAnchor alignment;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle box = new GUIStyle();
        public GUIStyle label = new GUIStyle();
    }

    // OnGUI calls are recorded as the frame's screen (Host.screen); a button returns true on the
    // frame after the host clicked the button with that text.
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color backgroundColor = Color.white;
        public static Color color = Color.white;

        public static bool Button(Rect position, string text)
        {
            Host.screen.Add("button " + text);
            return Host.click == text;
        }

        public static void Label(Rect position, string text)
        {
            Host.screen.Add("label " + text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Label(position, text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Host.screen.Add("texture " + image.name);
        }
    }
}
