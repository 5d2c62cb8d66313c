/*
 * Stand-in of the game engine: the platform side. PlayerPrefs kept in a file, Resources read from the
 * scripts' Resources folder, Application, Screen, QualitySettings, SystemInfo and Input set by the host,
 * AudioSource, WWW (a real HTTP GET), the bridge to Java classes, and the attributes the scripts use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        /// <summary>The folder the host chose for the engine's data; the prefs file lives there.</summary>
        public static string DataFolder = Path.Combine(Path.GetTempPath(), "engine-data");
        static string FilePath => Path.Combine(DataFolder, "playerprefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values != null) return values;
                values = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        /// <summary>Forgets what was read, so that the next read comes from the file of the current DataFolder.</summary>
        public static void Reload() => values = null;

        static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void Save()
        {
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The scripts' Resources folder.</summary>
        public static string Root = "Resources";

        /// <summary>A text file (any extension) under the folder, by its path without extension.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        /// <summary>One sprite per image file in the folder, named by the file.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (typeof(T) != typeof(Sprite) || !Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Where(f => f.EndsWith(".png") || f.EndsWith(".jpg")).OrderBy(f => f)
                .Select(f => (T)(Object)new Sprite { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }

        public static void UnloadUnusedAssets() { }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = -1;
        public static string version = "1.0";
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout;
        public static Resolution[] resolutions => new[] { new Resolution { width = width, height = height, refreshRate = 60 } };
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
        public static int vSyncCount = 1;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "00000000000000000000000000000000";
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>Input that the host sets: touches and the mouse position.</summary>
    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public class AudioSource : Behaviour
    {
        /// <summary>How often the sound was played.</summary>
        public int PlayCount { get; private set; }
        public void Play() => PlayCount++;
    }

    /// <summary>A real HTTP GET, through the machine's proxy setting; a coroutine that yields it waits until it completes.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task task;
        public string url { get; }
        public string error { get; private set; }
        public string text { get; private set; }
        public string data => text;
        public bool isDone => task.IsCompleted;

        public WWW(string url)
        {
            this.url = url;
            task = Fetch();
        }

        async Task Fetch()
        {
            Engine.BeginOutsideWork();
            try
            {
                using var response = await client.GetAsync(url).ConfigureAwait(false);
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if ((int)response.StatusCode >= 400) error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                text = body;
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
                text = string.Empty;
            }
            finally
            {
                Engine.EndOutsideWork();
            }
        }

        public void Dispose() { }
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    /// <summary>What the engine throws off a device, or for a Java member that is not there.</summary>
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// <summary>
    /// Reaches a stand-in of a Java class, registered under its class name: static methods for CallStatic,
    /// static fields or properties for GetStatic. An unknown class throws, as it does off a device.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();
        protected Type type;

        public static void Register(string className, Type type) => classes[className] = type;

        protected AndroidJavaObject(string className)
        {
            if (!classes.TryGetValue(className, out type))
                throw new AndroidJavaException($"java.lang.ClassNotFoundException: {className}");
        }

        MethodInfo Method(string name, object[] args) =>
            type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
            ?? throw new AndroidJavaException($"java.lang.NoSuchMethodError: {name}");

        public void CallStatic(string methodName, params object[] args) => Method(methodName, args).Invoke(null, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Method(methodName, args).Invoke(null, args);
        public T GetStatic<T>(string fieldName)
        {
            var f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f != null) return (T)f.GetValue(null);
            var p = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static)
                ?? throw new AndroidJavaException($"java.lang.NoSuchFieldError: {fieldName}");
            return (T)p.GetValue(null);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
