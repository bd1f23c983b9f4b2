// Stand-in for the Unity engine (not rebuilt): Resources loads assets from files under <dataPath>/Resources
// (ScriptableObjects from JSON, text assets, WAV audio clips, sprite sheets as lists of sprite names).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };
        static string Root => Path.Combine(Application.dataPath, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            var key = path + "|" + (typeof(ScriptableObject).IsAssignableFrom(type) ? "ScriptableObject" : type.FullName);
            if (loaded.TryGetValue(key, out var known) && known) return type.IsInstanceOfType(known) ? known : null;
            var file = Path.Combine(Root, path);
            Object asset = null;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) { if (File.Exists(file + ".json")) asset = LoadScriptable(file + ".json", type, key); }
            else if (type == typeof(AudioClip) || (type == typeof(Object) && File.Exists(file + ".wav")))
            { if (File.Exists(file + ".wav")) asset = AudioClip.FromWav(file + ".wav"); }
            else if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture))
            {
                var sheet = Path.GetDirectoryName(path);
                if (type == typeof(Sprite) && sheet != "" && File.Exists(Path.Combine(Root, sheet) + ".txt"))
                    return LoadAll(sheet, type).FirstOrDefault(s => s.name == Path.GetFileName(path));
                if (Directory.GetParent(file).Exists && Directory.GetFiles(Directory.GetParent(file).FullName, Path.GetFileName(file) + ".*").Any())
                    asset = type == typeof(Sprite) ? (Object)new Sprite() : new Texture2D();
            }
            else if (type == typeof(TextAsset) || type == typeof(Object))
            {
                var ext = textExtensions.FirstOrDefault(e => File.Exists(file + e));
                if (ext != null) asset = new TextAsset(File.ReadAllBytes(file + ext));
            }
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            EngineLoop.assets.Add(asset);
            return loaded[key] = asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type type)
        {
            var file = Path.Combine(Root, path);
            var found = new List<Object>();
            if (type == typeof(Sprite) && File.Exists(file + ".txt"))
                foreach (var line in File.ReadAllLines(file + ".txt").Select(l => l.Trim()).Where(l => l.Length > 0))
                {
                    var key = path + "/" + line + "|" + type.FullName;
                    if (!loaded.TryGetValue(key, out var s) || !s) { s = loaded[key] = new Sprite { name = line }; EngineLoop.assets.Add(s); }
                    found.Add(s);
                }
            else if (Directory.Exists(file))
                foreach (var f in Directory.GetFiles(file).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct().OrderBy(f => f))
                {
                    var a = Load(path.TrimEnd('/') + "/" + f, type);
                    if (a != null) found.Add(a);
                }
            else if (Load(path, type) is Object single) found.Add(single);
            var arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var key in loaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) loaded.Remove(key);
            EngineLoop.assets.Remove(assetToUnload);
        }
        /// <summary>
        /// Unity frees the assets that are no longer referenced. Here nothing is unloaded, and the
        /// operation is already finished when it is returned.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };
        internal static void Reset() => loaded.Clear();

        // A ScriptableObject asset: JSON of its public and [SerializeField] fields; Object fields hold asset paths.
        static Object LoadScriptable(string file, Type type, string key)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = Path.GetFileNameWithoutExtension(file);
            loaded[key] = so;
            using (var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                Populate(so, doc.RootElement, typeof(ScriptableObject));
            so.Loaded();
            return so;
        }
        static void Populate(object target, JsonElement json, Type stop)
        {
            for (var t = target.GetType(); t != null && t != stop && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Object.IsSerialized(f) && json.TryGetProperty(f.Name, out var value)) f.SetValue(target, Read(value, f.FieldType));
        }
        static object Read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t)) return string.IsNullOrEmpty(e.GetString()) ? null : Load(e.GetString(), t);
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal)) return JsonSerializer.Deserialize(e.GetRawText(), t);
            if (t.IsArray)
            {
                var items = e.EnumerateArray().Select(x => Read(x, t.GetElementType())).ToList();
                var arr = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in e.EnumerateArray()) list.Add(Read(x, t.GetGenericArguments()[0]));
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return JsonSerializer.Deserialize(e.GetRawText(), t);
            var obj = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            Populate(obj, e, typeof(object));
            return obj;
        }
    }

    public partial class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => new StreamReader(new MemoryStream(m_Bytes), true).ReadToEnd();
        public override string ToString() => text;
    }

    public partial class Texture : Object { }
    public partial class Texture2D : Texture { }
    public sealed partial class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public sealed partial class AudioClip : Object
    {
        public float length { get; private set; }
        public AudioDataLoadState loadState { get; private set; }
        /// <summary>
        /// Only the state is set to Loaded and true is returned. Unlike Unity, no sample data is
        /// read here.
        /// </summary>
        public bool LoadAudioData() { loadState = AudioDataLoadState.Loaded; return true; }

        // Length from the WAV header: data chunk size / byte rate of the fmt chunk.
        internal static AudioClip FromWav(string file)
        {
            using (var r = new BinaryReader(File.OpenRead(file)))
            {
                r.ReadBytes(12);
                int byteRate = 0;
                while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                {
                    var id = new string(r.ReadChars(4)); int size = r.ReadInt32();
                    if (id == "data") return new AudioClip { length = byteRate > 0 ? (float)size / byteRate : 0, loadState = AudioDataLoadState.Loaded };
                    if (id == "fmt ") { r.ReadBytes(8); byteRate = r.ReadInt32(); r.ReadBytes(size - 12); }
                    else r.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
                }
            }
            return new AudioClip { loadState = AudioDataLoadState.Failed };
        }
    }
}
