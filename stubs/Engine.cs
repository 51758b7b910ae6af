// Stand-in for the rest of UnityEngine that the game calls: camera, canvas, sprites, resources,
// audio (each play is one printed line, the stand-in for the speakers), animation, gizmos (no-ops),
// logging, the browser and app store (an opened address is one printed line), PlayerPrefs (kept in
// a file) and JsonUtility (through Newtonsoft.Json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum SystemLanguage { English, ChineseSimplified, ChineseTraditional, Unknown }

    public class Camera : Behaviour
    {
        // The active camera tagged MainCamera.
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Does nothing in this stub, whereas Unity's Animation.Play starts the default clip.
        /// </summary>
        public void Play() { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        // Loads from the Resources folder beside the build: a .png as a Sprite, a .txt as a TextAsset.
        public static T Load<T>(string path) where T : Object
        {
            if (!s_loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (File.Exists(file + ".png")) asset = new Sprite { name = Path.GetFileName(path) };
                else if (File.Exists(file + ".txt")) asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
                s_loaded[path] = asset;
            }
            return asset as T;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool loop;

        public void Play() { Out(clip); }
        public void PlayOneShot(AudioClip oneShot) { Out(oneShot); }

        void Out(AudioClip played)
        {
            if (played) Console.WriteLine($"sound: {played.name}{(loop && played == clip ? " (loop)" : "")} at volume {volume:0.##}");
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine($"open url: {url}"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
    }

    // Kept in the file that UNITY_PLAYERPREFS names, by default playerprefs.json in the current folder.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store s_store;
        static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.json"; } }

        static Store Data
        {
            get
            {
                if (s_store == null) s_store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
                return s_store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        /// <summary>
        /// Each Set writes the whole file at once, whereas Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
        public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
        public static void DeleteAll() { s_store = new Store(); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data)); }
    }

    // Public and [SerializeField] fields only, as Unity's JsonUtility.
    public static class JsonUtility
    {
        class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var members = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    members.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField))));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new Fields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, s_settings); }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, s_settings); }
    }
}
