// Stand-in for the Unity engine's player loop (not Unity): the host's part, which the example and
// the tests drive. It registers scene builders, loads scenes, runs frames (lifecycle calls found by
// name, physics steps and triggers), clicks buttons, presses the screen and resets between tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<string> labels = new List<string>();
        internal static string scene = "", pendingScene;
        private static bool _building;
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static readonly List<(GameObject go, float due)> Doomed = new List<(GameObject, float)>();
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        // The labels that the last OnGUI pass drew.
        public static IReadOnlyList<string> Labels => labels.ToList();

        // The active scene's root objects and those kept by DontDestroyOnLoad.
        public static IEnumerable<GameObject> Roots => roots.ToList();

        public static void Register(string sceneName, Action build) => Builders[sceneName] = build;

        // An object outside the scene: it gets no calls, and only Instantiate brings it in.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            roots.Remove(go);
            return go;
        }

        public static void Load(string sceneName)
        {
            SceneManagement.SceneManager.LoadScene(sceneName);
            EndOfFrame();
        }

        // One frame of 0.02 s of game time times timeScale; physics steps only while time runs.
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                Time.time += Time.deltaTime;
                Pass(null);
                if (Time.timeScale > 0)
                {
                    // Exactly one FixedUpdate runs per frame here, unlike Unity, where the number
                    // per frame follows the fixed timestep.
                    Pass("FixedUpdate");
                    Triggers();
                }
                Pass("Update");
                Pass("LateUpdate");
                labels.Clear();
                Pass("OnGUI");
                EndOfFrame();
            }
        }

        // A root name, then a path under it, e.g. "MainCanvas/Main/btnStart".
        public static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
            return slash < 0 || root == null ? root : root.transform.Find(path.Substring(slash + 1))?.gameObject;
        }

        // Clicks the button at path when it is active in the hierarchy. As in Unity, a click comes
        // after the Start calls of the scene's components.
        public static bool Click(string path)
        {
            Pass(null);
            GameObject go = Find(path);
            Button button = go?.GetComponent<Button>();
            if (button == null || !go.activeInHierarchy) return false;
            if (EventSystem.current) EventSystem.current.currentSelectedGameObject = go;
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Application.Log(e, e.StackTrace, LogType.Exception);
            }
            return true;
        }

        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.pressed = true;
            if (EventSystem.current) EventSystem.current.currentSelectedGameObject = null;
        }

        public static void Release() => Input.pressed = false;

        // As a scene load: the scene's objects go and those kept by DontDestroyOnLoad stay; then
        // PlayerPrefs are emptied and time starts again at 0.
        public static void Reset()
        {
            Unload();
            Doomed.Clear();
            pendingScene = null;
            scene = "";
            labels.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = 0;
            Time.timeScale = 1;
            Input.pressed = false;
            Random.rng = new System.Random(0);
        }

        internal static bool InScene(GameObject go) => !go.destroyed && roots.Contains(go.transform.root.gameObject);

        internal static bool Live(GameObject go) => !_building && go.activeInHierarchy && InScene(go);

        internal static List<T> Live<T>()
        {
            var list = new List<T>();
            foreach (var root in roots.ToList()) Collect(root, list);
            return list;
        }

        private static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeSelf || go.destroyed) return;
            list.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, list);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            Call(c, "OnEnable");
        }

        internal static void Enable(GameObject go)
        {
            if (_building) return;
            foreach (var c in go.components.ToArray()) Wake(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Enable(child.gameObject);
        }

        internal static void Disable(GameObject go)
        {
            if (_building) return;
            foreach (var c in go.components.ToArray())
                if (c.awoken) Call(c, "OnDisable");
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Disable(child.gameObject);
        }

        private static void Call(Component c, string name, Collider other = null)
        {
            Type type = c.GetType();
            if (!Methods.TryGetValue((type, name), out MethodInfo method))
                Methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    other == null ? Type.EmptyTypes : new[] { typeof(Collider) }, null);
            try
            {
                method?.Invoke(c, other == null ? null : new object[] { other });
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Application.Log(e.InnerException, e.InnerException.StackTrace, LogType.Exception);
            }
        }

        private static void Pass(string name)
        {
            foreach (var c in Live<Component>())
            {
                if (!c.awoken || !Live(c.gameObject) || c.Dead) continue;
                if (!c.started)
                {
                    c.started = true;
                    Call(c, "Start");
                }
                if (name != null && Live(c.gameObject) && !c.Dead) Call(c, name);
            }
        }

        // Each pair of colliders that starts to overlap gets OnTriggerEnter once, until they part.
        private static void Triggers()
        {
            // Unlike Unity, any two overlapping colliders count, with no isTrigger flag or
            // Rigidbody needed, and OnTriggerStay and OnTriggerExit are never sent.
            List<Collider> colliders = Live<Collider>();
            List<Bounds> bounds = colliders.Select(c => c.bounds).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Physics.Overlap(bounds[i], bounds[j])) continue;
                    touching.Add((a, b));
                    touching.Add((b, a));
                    if (_touching.Contains((a, b))) continue;
                    Send(a, b);
                    Send(b, a);
                }
            }
            _touching = touching;
        }

        private static void Send(Collider to, Collider other)
        {
            if (!Live(to.gameObject) || !Live(other.gameObject)) return;
            foreach (var c in to.gameObject.components.ToArray()) Call(c, "OnTriggerEnter", other);
        }

        internal static void Destroy(Object obj, float t) => Doomed.Add(((GameObject)obj, Time.time + t));

        private static void EndOfFrame()
        {
            foreach (var doomed in Doomed.Where(d => d.due <= Time.time).ToList())
            {
                Doomed.Remove(doomed);
                DestroyNow(doomed.go);
            }
            if (pendingScene == null) return;
            string next = pendingScene;
            pendingScene = null;
            Unload();
            scene = next;
            _building = true;
            try
            {
                Builders[next]();
            }
            finally
            {
                _building = false;
            }
            foreach (var c in Live<Component>())
                if (!c.awoken && Live(c.gameObject)) Wake(c);
        }

        private static void Unload()
        {
            foreach (var root in roots.ToList())
                if (!root.kept) DestroyNow(root);
            _touching.Clear();
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (Live(go)) Disable(go);
            Bury(go);
            if (go.transform.parent == null) roots.Remove(go);
            else go.transform.parent.children.Remove(go.transform);
        }

        private static void Bury(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c.awoken) Call(c, "OnDestroy");
            go.destroyed = true;
            foreach (var child in go.transform.children.ToArray()) Bury(child.gameObject);
        }

        // Copies the whole hierarchy with its components' field values; a field that points into
        // the original's hierarchy points into the copy.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Every instance field is copied here, private or not, unlike Unity's
                    // Instantiate, which copies only serialized fields.
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(from);
                        field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                    }
                }
            }
            if (Live(copy)) Enable(copy);
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copy.activeSelf = original.activeSelf;
            foreach (var c in original.components)
            {
                if (c is Transform) continue;
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(component);
                map[c] = component;
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }
    }
}
