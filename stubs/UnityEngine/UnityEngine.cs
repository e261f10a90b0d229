// Stand-in for the Unity engine, which is not rebuilt: only the members that src/ calls, enough for
// the game's code to run under stubs/UnityEngine/Player.cs. The platform is the desktop player
// unless the environment variable UNITY_PLATFORM is Android.
using System;
using System.IO;

namespace UnityEngine {
    public class MonoBehaviour { }

    public struct Vector2 {
        public float x, y;

        public Vector2 (float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public struct Rect {
        public float x, y, width, height;

        public Rect (float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains (Vector2 point)
            => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public enum KeyCode { Alpha1, Alpha2, Alpha3, Q, W, E, A, S, D, Z, X, C, Escape }

    public enum TouchPhase { Began, Ended }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Input {
        // The keys that the player loop presses or releases in the current frame.
        internal static KeyCode? down, up;

        public static bool GetKeyDown (KeyCode key) => down == key;

        public static bool GetKeyUp (KeyCode key) => up == key;
    }

    public static class Time {
        public static float deltaTime => 0.02f;
    }

    public static class Application {
        internal static bool quit;

        public static RuntimePlatform platform
            => Environment.GetEnvironmentVariable("UNITY_PLATFORM") == "Android" ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;

        public static void Quit () {
            quit = true;
        }
    }

    public class TextAsset {
        public readonly string text;

        internal TextAsset (string text) {
            this.text = text;
        }
    }

    public static class Resources {
        // Reads the file of that name, whatever its extension, from the Resources folder beside
        // the program; null where there is none.
        public static object Load (string path) {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder)) return null;
            string[] files = Directory.GetFiles(folder, Path.GetFileName(path) + ".*");
            return files.Length == 0 ? null : new TextAsset(File.ReadAllText(files[0]));
        }
    }
}
