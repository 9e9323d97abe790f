// Stand-in for the Unity engine's runtime services (UnityEngine: Application, PlayerPrefs,
// Resources, Debug, Time, Input, Screen, SystemInfo, WWW, the yield instructions, the attributes
// and the Android bridge). PlayerPrefs live in a file under Application.persistentDataPath; there is
// no network, so every WWW download ends with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying { get { return !Engine.QuitRequested; } }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.DataPath);
                return Path.GetFullPath(Engine.DataPath);
            }
        }

        public static SystemLanguage systemLanguage { get { return Engine.Language; } }

        public static int targetFrameRate { get; set; }

        public static bool runInBackground { get; set; }

        public static string loadedLevelName { get; private set; }

        /// <summary>The scene is built at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.QueueScene(name);
            loadedLevelName = name;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            loadedLevelName = name;
            return Engine.QueueScene(name);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.Quit();
        }

        /// <summary>
        /// Only logs the address and opens nothing, unlike Unity, which opens it in the device's
        /// browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    /// <summary>Kept in PlayerPrefs.txt under persistentDataPath: read at the first use, written by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length != 3) continue;
                            string value = Unescape(parts[2]);
                            values[Unescape(parts[1])] = parts[0] == "i" ? (object)int.Parse(value) : parts[0] == "f" ? (object)float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : value;
                        }
                    }
                }
                return values;
            }
        }

        internal static void Unload()
        {
            values = null;
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    b.Append(s[i]);
                }
            }
            return b.ToString();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : pair.Value.ToString();
                lines.Add(type + "\t" + Escape(pair.Key) + "\t" + Escape(value));
            }
            File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteKey(string key) { Values.Remove(key); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }

        /// <summary>
        /// Gives the text re-encoded as UTF-8, unlike Unity, where bytes holds the file's raw
        /// content; a binary .bytes file read through Resources.Load here does not come back byte
        /// for byte.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }

    /// <summary>Loads the text resources that ship in the program's Resources folder.</summary>
    public static class Resources
    {
        /// <summary>
        /// Only finds files under Resources beside the program and always returns them as a
        /// TextAsset, unlike Unity, which loads any asset type from its built Resources.
        /// </summary>
        public static Object Load(string path)
        {
            foreach (string extension in new[] { ".txt", ".json", ".bytes", "" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }

    public static class Time
    {
        public static float time { get { return Engine.GameTime; } }

        public static float deltaTime { get { return Engine.FrameTime; } }

    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.MousePosition; } }

        /// <summary>
        /// Only the left button (0) ever reports a press in this stub, unlike Unity, which also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.MouseDown; }

        /// <summary>
        /// As with GetMouseButtonDown, any button but 0 gives false here.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.MouseUp; }

        public static bool GetKeyDown(KeyCode key) { return Engine.KeysDown.Contains(key); }

    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;

        public static int height { get; private set; } = 720;

        public static int sleepTimeout { get; set; }

        /// <summary>The display takes a new size (as a turned device does); the game reads it from then on.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Engine.DeviceId; } }

        /// <summary>
        /// A fixed string, unlike Unity, which reports the device's model.
        /// </summary>
        public static string deviceModel { get { return "stand-in"; } }

        /// <summary>
        /// A fixed string, unlike Unity, which reports the device's name.
        /// </summary>
        public static string deviceName { get { return "stand-in"; } }
    }

    public enum SystemLanguage
    {
        Belarusian, English, Russian
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; the engine resumes it when what it yielded is due.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal string methodName;
        internal object wait;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

    }

    /// <summary>No network here: each download is done at once, with an error and no data.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            error = "no network in this stand-in: " + url;
        }

        public string url { get; private set; }

        public string error { get; private set; }

        public bool isDone { get { return true; } }

        public string text { get { return string.Empty; } }

        public byte[] bytes { get { return new byte[0]; } }

        public Texture2D texture { get { return null; } }

        public void Dispose()
        {
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are dropped, unlike Unity's RangeAttribute, which keeps them in public
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Android's Java bridge: there is no Java here, as on any player that is not Android.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new UnityException("There is no Java VM on this player: " + className);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }

        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public enum TouchScreenKeyboardType
    {
        ASCIICapable
    }

    /// <summary>The on-screen keyboard: it opens with the text and waits; the start may set done.</summary>
    public class TouchScreenKeyboard
    {
        /// <summary>
        /// The keyboard type and the autocorrection, multiline, secure and alert flags are ignored,
        /// and no keyboard is shown; the returned object only holds the text.
        /// </summary>
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert)
        {
            return new TouchScreenKeyboard { text = text };
        }

        public string text { get; set; }

        public bool done { get; set; }

        public bool wasCanceled { get; set; }

        public bool active { get; set; }
    }
}
