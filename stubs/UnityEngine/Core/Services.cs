// Stand-in for Unity's Input, Screen, Application, Resources, JsonUtility, ScreenCapture, GUIUtility and Event (the engine is not on this machine).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Input
    {
        static Vector2 position;
        static bool target, pressed, released, down, up;

        public static Vector3 mousePosition => new Vector3(position.x, position.y, 0);
        /// <summary>
        /// Only the left button (0) is tracked here, so other buttons always read false, unlike
        /// Unity, which reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void Set(Vector2 p, bool left)
        {
            position = p;
            pressed |= left && !target;
            released |= !left && target;
            target = left;
        }

        internal static void NextFrame()
        {
            down = pressed; up = released;
            pressed = released = false;
        }

        internal static void Clear()
        {
            position = Vector2.zero;
            target = pressed = released = down = up = false;
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        static Resolution monitor = new Resolution { width = 1920, height = 1080 };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution => monitor;

        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
        internal static void Set(int w, int h) { width = w; height = h; monitor = new Resolution { width = w, height = h }; }
    }

    public static class Application
    {
        internal static string persistent = Path.Combine(Path.GetTempPath(), "VoxelEditor", "persistent");
        internal static string data = Path.Combine(Path.GetTempPath(), "VoxelEditor", "data");

        public static string persistentDataPath => Directory.CreateDirectory(persistent).FullName;
        public static string dataPath => Directory.CreateDirectory(data).FullName;
        /// <summary>
        /// Always true here, whereas Unity returns false in a built player.
        /// </summary>
        public static bool isEditor => true;
        public static void OpenURL(string url) => Player.OpenUrl(url);
        /// <summary>
        /// Here the call logs a line and sets QuitRequested, whereas Unity ignores Application.Quit
        /// in the editor.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Player.QuitRequested = true;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (Player.assets.TryGetValue(path, out var found) && found is T asset) return asset;
            Object made = null;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(TextAsset))
                foreach (var ext in new[] { ".json", ".txt" })
                    if (File.Exists(file + ext)) { made = new TextAsset(File.ReadAllText(file + ext)); break; }
            // Materials, audio clips and ScriptableObjects are made as blank instances even when
            // no file exists, and other types give null unless registered, whereas Unity returns
            // null for a path with no asset and loads any asset type.
            if (typeof(T) == typeof(Material) || typeof(T) == typeof(AudioClip) || typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
                made = (Object)Activator.CreateInstance(typeof(T), true);
            if (made == null) return null;
            made.name = path.Substring(path.LastIndexOf('/') + 1);
            Player.assets[path] = made;
            return (T)made;
        }
    }

    public static class JsonUtility
    {
        // Unity's rules: public fields and [SerializeField] fields, base classes' first, no properties
        sealed class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    var own = new List<MemberInfo>();
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Cloner.IsSerialized(f)) own.Add(f);
                    list.InsertRange(0, own);
                }
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.Ignored = false;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Fields() };

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        public static string ToJson(object obj, bool prettyPrint = false) =>
            JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
    }

    public static class ScreenCapture
    {
        // a blank (black) PNG of the screen's size
        public static void CaptureScreenshot(string filename)
        {
            int w = Screen.width, h = Screen.height;
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + w * 3];
                for (int y = 0; y < h; y++) z.Write(row);
            }
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, w);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), h);
            header[8] = 8; // bit depth
            header[9] = 2; // RGB
            using var file = File.Create(filename);
            file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(file, "IHDR", header);
            Chunk(file, "IDAT", pixels.ToArray());
            Chunk(file, "IEND", new byte[0]);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint c = 0xffffffff;
            for (int i = 4; i < b.Length - 4; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(b.Length - 4), ~c);
            s.Write(b);
        }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// A plain in-memory string here, not the operating system clipboard that Unity reads and
        /// writes.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public enum EventType { KeyDown }

    public class Event
    {
        public EventType type;
        public bool isKey;

        // no keyboard events reach the stand-in
        public static bool PopEvent(Event outEvent) => false;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // loaded at the end of the frame, as in Unity
        public static void LoadScene(string sceneName) => Player.nextScene = sceneName;
    }
}
