// Plain stand-in for the Unity engine's player loop (UnityEngine): Engine is the stand-in's own driver that a
// host program calls (scene loading, frames); the rest are Unity's Time, Input, KeyCode, Debug, Application,
// Resources, assets, RenderSettings, QualitySettings, AudioSource and SceneManager, keeping their state only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string SceneName;
        static string _pendingScene;
        static bool _loading;
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Message(Type type, string name)
        {
            if (_messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (name == "OnTriggerEnter" ? 1 : 0));
            return _messages[(type, name)] = found;
        }

        static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Message(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        static bool Live(GameObject go) => !go.asset && !go.destroyed && !_loading;

        static void Awaken(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (go.activeInHierarchy && !mb.destroyed)
                {
                    if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                    if (mb.enabled) Send(mb, "OnEnable");
                }
        }

        internal static void Activated(GameObject go)
        {
            if (!Live(go)) return;
            foreach (GameObject g in Tree(go))
                if (g.activeInHierarchy) Awaken(g);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && Live(c.gameObject) && c.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                Send(mb, "OnEnable");
            }
        }

        internal static void Enabled(MonoBehaviour mb)
        {
            if (Live(mb.gameObject) && mb.awoken) Send(mb, "OnEnable");
        }

        /// <summary>Marks a hand-built object tree as an asset (a prefab): out of the scene, never updated.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            foreach (GameObject g in Tree(go)) { g.asset = true; Objects.Remove(g); }
            return go;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = _loading;
            _loading = true;
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            // Components are copied field by field, and only references into the copied tree,
            // UnityEvents and generic lists of Objects are redirected. Arrays and other referenced
            // objects stay shared with the original, whereas Unity's Instantiate gives the copy
            // its own.
            foreach (object c in map.Values)
                if (c is Component comp && !(c is Transform)) Remap(comp, map);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            _loading = wasLoading;
            Activated(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            Transform s = source.transform, t = go.transform;
            t.localPos = s.localPos;
            t.localRot = s.localRot;
            t.scale = s.scale;
            if (parent != null) t.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)c.ShallowCopy();
                copy.gameObject = go;
                if (copy is MonoBehaviour mb) mb.awoken = mb.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in s.children)
                CopyTree(child.gameObject, t, map);
            return go;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out object mapped))
                        f.SetValue(c, mapped);
                    else if (value is UnityEventBase e)
                        f.SetValue(c, e.Copy(map));
                    else if (value is IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list)
                            copy.Add(item != null && map.TryGetValue(item, out object m) ? m : item);
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null) _toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = (GameObject)obj;
            go.transform.parent?.children.Remove(go.transform);
            foreach (GameObject g in Tree(go))
            {
                g.destroyed = true;
                foreach (Component comp in g.components) comp.destroyed = true;
                Objects.Remove(g);
            }
        }

        /// <summary>Unloads the scene's objects and has the host's builder for the scene make the new one.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in Objects.ToArray()) DestroyNow(go);
            Objects.Clear();
            _pendingScene = null;
            SceneName = name;
            Time.timeSinceLevelLoad = 0;
            _loading = true;
            try { Scenes[name](); }
            finally { _loading = false; }
            foreach (GameObject go in Objects.ToArray())
                if (go.activeInHierarchy && !go.destroyed) Awaken(go);
        }

        internal static void RequestScene(string name) => _pendingScene = name;

        /// <summary>One frame: Start, trigger contacts, Update, then the end of the frame (destroys, scene load).</summary>
        public static void Frame(float deltaTime)
        {
            // Only Awake, OnEnable, Start, Update and OnTriggerEnter are ever sent. Unlike Unity,
            // FixedUpdate, LateUpdate, OnDisable and OnDestroy never run, and destroyed objects
            // get no message.
            Time.deltaTime = deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            foreach (MonoBehaviour mb in Running())
                if (!mb.started) { mb.started = true; Send(mb, "Start"); }
            Physics.Step();
            foreach (MonoBehaviour mb in Running())
                if (mb.started) Send(mb, "Update");
            Input.EndFrame();
            foreach (Object o in _toDestroy.ToArray()) DestroyNow(o);
            _toDestroy.Clear();
            if (_pendingScene != null) LoadScene(_pendingScene);
        }

        static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    list.AddRange(go.components.OfType<MonoBehaviour>().Where(mb => mb.enabled && !mb.destroyed));
            return list;
        }

        internal static void TriggerEnter(Collider receiver, Collider other)
        {
            foreach (MonoBehaviour mb in receiver.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (mb.enabled) Send(mb, "OnTriggerEnter", other);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Writable fields that Engine.Frame advances and LoadScene resets; in Unity both are
        /// read-only.
        /// </summary>
        public static float deltaTime, timeSinceLevelLoad;
    }

    public enum KeyCode { A = 97, D = 100, E = 101, Q = 113, S = 115, W = 119, LeftShift = 304, LeftAlt = 308 }

    public static class Input
    {
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();

        /// <summary>Stand-in: holds these keys down for the next frame.</summary>
        public static void Hold(IEnumerable<KeyCode> keys) => _down.UnionWith(keys);
        internal static void EndFrame() => _down.Clear();
        public static bool GetKey(KeyCode key) => _down.Contains(key);
        /// <summary>
        /// Same as GetKey here: true for every frame a key is held, whereas Unity reports only the
        /// frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static string dataPath = "Assets";
        public static string persistentDataPath = "save";
        public static string version = "1.0";
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary>Stand-in: the host registers the prefabs that the game loads by name.</summary>
        public static void Register(string path, GameObject prefab) => _assets[path] = Engine.MakeAsset(prefab);

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            if (_assets.TryGetValue(path, out Object asset)) return asset as T;
            string file = Path.Combine(Application.dataPath, "Resources", path);
            string name = Path.GetFileName(path);
            // Only .xml files load as a TextAsset and only .png files as a Sprite, which has no
            // image data. Unity also loads .txt, .json and other text files, and gives sprites
            // their texture.
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".xml"))
                return new TextAsset(File.ReadAllText(file + ".xml")) { name = name } as T;
            if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png"))
                return new Sprite { name = name } as T;
            return null;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class QualitySettings
    {
        static int _level = 3;
        /// <summary>
        /// The names and the starting level 3 are fixed here, while Unity takes them from the
        /// project's quality settings; SetQualityLevel also ignores applyExpensiveChanges.
        /// </summary>
        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() => _level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => _level = index;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Plays nothing: Play and PlayDelayed only set isPlaying, the delay is ignored, and
        /// isPlaying stays true until Stop, whereas Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void PlayDelayed(float delay) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
