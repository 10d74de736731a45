// Stands in for the Unity engine: the host side (world, player loop, scenes, prefabs, mouse, screen)
// that example/ and tests/ drive in place of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static bool buildingPrefab;
        static int building;
        static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(GameObject target, double due)> doomed = new List<(GameObject, double)>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static int activeScene = -1;
        static int pendingScene = -1;
        internal static int frame;
        internal static double time;
        public static bool QuitCalled { get; internal set; }
        public static GameObject[] Roots { get { return roots.ToArray(); } }
        public static readonly List<string> Played = new List<string>();

        /// <summary>Starts a fresh world: no objects, scenes, prefabs, coroutines or pending input. The old
        /// world's objects end without callbacks.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots) End(root.GetComponentsInChildren<Transform>(true));
            roots = new List<GameObject>();
            pendingAwake = new List<MonoBehaviour>();
            coroutines = new List<Coroutine>();
            doomed = new List<(GameObject, double)>();
            scenes.Clear();
            prefabs.Clear();
            Played.Clear();
            activeScene = pendingScene = -1;
            frame = 0;
            time = 0;
            QuitCalled = false;
            Input.Clear();
            PlayerPrefs.Open(null);
        }

        public static void AddScene(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }

        /// <summary>Builds a prefab: its objects stay out of the scene until Instantiate copies them.</summary>
        public static void AddPrefab(string path, Func<GameObject> build)
        {
            buildingPrefab = true;
            try { prefabs[path] = build(); }
            finally { buildingPrefab = false; }
        }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void SetPrefsFile(string path) { PlayerPrefs.Open(path); }
        public static IEnumerable<KeyValuePair<string, int>> Prefs { get { return PlayerPrefs.values; } }

        /// <summary>Builds objects as one scene would: their Awakes run once all are built.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0) RunPendingAwakes();
        }

        internal static void RequestScene(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex)) throw new ArgumentException("Scene " + buildIndex + " is not in the build");
            pendingScene = buildIndex;
        }

        internal static int SceneIndex(string name)
        {
            foreach (var s in scenes)
                if (s.Value.name == name) return s.Key;
            throw new ArgumentException("Scene '" + name + "' is not in the build");
        }

        public static void MouseDown(Vector3 screenPoint, int button) { Input.mousePosition = screenPoint; Input.down[button] = true; }
        public static void MouseUp(int button) { Input.up[button] = true; }

        /// <summary>One frame of the player loop.</summary>
        public static void Step()
        {
            frame++;
            time += Time.deltaTime;
            if (pendingScene >= 0)
            {
                int next = pendingScene;
                pendingScene = -1;
                foreach (GameObject root in roots.ToArray())
                    if (!root.keep) DestroyNow(root);
                activeScene = next;
                Build(scenes[next].build);
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.awoken && !mb.started && Live(mb))
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Live(mb)) mb.Call("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                // Coroutines stop here only when their script is destroyed; Unity also stops them
                // when the GameObject is deactivated, which this loop does not check.
                if (co.owner.destroyed) { co.done = true; continue; }
                if (co.frame < frame && time >= co.until - 1e-6) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var d in doomed.ToArray())
            {
                if (d.due > time + 1e-6) continue;
                doomed.Remove(d);
                DestroyNow(d.target);
            }
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !QuitCalled; i++) Step();
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
                all.AddRange(root.GetComponentsInChildren<MonoBehaviour>());
            return all;
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.prefab)
            {
                if (building > 0) pendingAwake.Add(mb);
                else if (c.gameObject.activeInHierarchy) { mb.awoken = true; mb.Call("Awake"); }
            }
        }

        static void RunPendingAwakes()
        {
            List<MonoBehaviour> list = pendingAwake;
            pendingAwake = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in list) Deserialized(mb);
            // Only Awake is sent here; Unity would send OnEnable to each enabled script right
            // after its Awake.
            foreach (MonoBehaviour mb in list)
            {
                if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                mb.awoken = true;
                mb.Call("Awake");
            }
        }

        /// <summary>As Unity's serializer leaves them: a loaded script's public strings, arrays and lists are never null.</summary>
        static void Deserialized(MonoBehaviour mb)
        {
            foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.GetValue(mb) != null) continue;
                if (t == typeof(string)) f.SetValue(mb, "");
                else if (t.IsArray) f.SetValue(mb, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(t));
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (go.prefab || building > 0 || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
            {
                if (mb.awoken || !mb.gameObject.activeInHierarchy) continue;
                mb.awoken = true;
                mb.Call("Awake");
            }
        }

        internal static void Advance(Coroutine co)
        {
            try
            {
                if (co.owner.destroyed || !co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Report(e);
                return;
            }
            co.frame = frame;
            co.until = co.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
            if (!coroutines.Contains(co)) coroutines.Add(co);
        }

        internal static void ScheduleDestroy(GameObject target, float t)
        {
            if (target == null) return;
            doomed.Add((target, time + t));
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            MonoBehaviour[] scripts = go.GetComponentsInChildren<MonoBehaviour>(true);
            Transform[] all = go.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in all) t.gameObject.destroying = true;
            // OnDestroy goes only to scripts whose Awake ran, as in Unity, but without the
            // OnDisable that Unity sends first to enabled scripts.
            foreach (MonoBehaviour mb in scripts)
                if (mb.awoken) mb.Call("OnDestroy");
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            End(all);
        }

        static void End(Transform[] all)
        {
            foreach (Transform t in all)
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
            }
        }

        /// <summary>Copies a hierarchy as Instantiate does; its Awakes run once the copy is complete.</summary>
        internal static GameObject Clone(GameObject original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            bool wasPrefab = buildingPrefab;
            buildingPrefab = false;
            building++;
            try
            {
                copy = CopyTree(original, null, map);
                copy.name = original.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            finally
            {
                building--;
                buildingPrefab = wasPrefab;
            }
            if (building == 0) RunPendingAwakes();
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.activeSelf_ = source.activeSelf_;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToArray())
                CopyTree(child.gameObject, go.transform, map);
            foreach (Component c in go.components) Added(c);
            return go;
        }

        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                // Every instance field is copied, private ones included; Unity's Instantiate
                // copies only serialized fields and leaves the others as a new instance has them.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(target, Remap(f.GetValue(source), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (value is Material m) return m.Copy();
            if (value is Array array)
            {
                Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) a.SetValue(Remap(array.GetValue(i), map), i);
                return a;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) l.Add(Remap(item, map));
                return l;
            }
            return value;
        }
    }
}
