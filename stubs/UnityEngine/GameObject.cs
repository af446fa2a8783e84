// Stand-in for Unity's UnityEngine.GameObject: a named node of the scene with its components,
// active state, tag and layer; Find searches the active objects of the scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Every living GameObject, in the order they were made.</summary>
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        /// <summary>Stand-in: an asset (prefab) kept out of the scene; see Player.MakePrefab.</summary>
        internal bool isPrefab;
        string tagValue = "Untagged";
        int layerValue;
        readonly Transform transformValue;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transformValue = new Transform();
            transformValue.go = this;
            components.Add(transformValue);
            all.Add(this);
        }

        public Transform transform { get { return transformValue; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy { get { return InScene && ActiveChain; } }

        public string tag
        {
            get { return tagValue; }
            // Any string is taken as a tag here, while Unity throws when the tag is not defined in
            // the Tag Manager.
            set { tagValue = value; }
        }

        public int layer
        {
            get { return layerValue; }
            // Any int is stored here, while Unity logs an error for a layer outside 0 to 31 and
            // keeps the old one.
            set { layerValue = value; }
        }

        /// <summary>Active itself and in all its parents.</summary>
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = transformValue; t != null; t = t.parentValue)
                {
                    if (!t.go.activeSelfValue)
                        return false;
                }
                return true;
            }
        }

        /// <summary>Not a prefab, nor below one.</summary>
        internal bool InScene
        {
            get
            {
                for (Transform t = transformValue; t != null; t = t.parentValue)
                {
                    if (t.go.isPrefab)
                        return false;
                }
                return true;
            }
        }

        /// <summary>In the scene, active in the hierarchy and not destroyed: gets messages, is found and hit.</summary>
        internal bool Live { get { return !destroyed && InScene && ActiveChain; } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
                return;
            Player.ChangeActive(this, () => activeSelfValue = value);
        }

        public bool CompareTag(string tag)
        {
            return tagValue == tag;
        }

        /// <summary>
        /// This stub adds any Component type with no check, while Unity refuses a second Transform
        /// or a second copy of a component marked DisallowMultipleComponent.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            c.OnAdded();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && Live)
                Player.Awaken(mb);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Player.behaviours.Add(mb);
                Player.pendingStarts.Add(mb);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                    found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        /// <summary>Depth first through this object and its children; inactive objects are skipped, as in Unity.</summary>
        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (ActiveChain)
                CollectInChildren(transformValue, found);
            return found.ToArray();
        }

        static void CollectInChildren<T>(Transform t, List<T> found)
        {
            foreach (Component c in t.go.components)
            {
                if (c is T)
                    found.Add((T)(object)c);
            }
            foreach (Transform child in t.children)
            {
                if (child.go.activeSelfValue)
                    CollectInChildren(child, found);
            }
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object, by reflection.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                    continue;
                MethodInfo m = Player.FindMethod(mb.GetType(), methodName, value);
                if (m == null)
                    continue;
                received = true;
                object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
                Player.Invoke(mb, m, args);
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active object of the scene with this name; a name with '/' is a path of children.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                bool fromRoot = name.StartsWith("/");
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in all.ToArray())
                {
                    if (go.name != first || !go.Live || (fromRoot && go.transformValue.parentValue != null))
                        continue;
                    Transform t = slash < 0 ? go.transformValue : go.transformValue.Find(path.Substring(slash + 1));
                    if (t != null && t.go.Live)
                        return t.go;
                }
                return null;
            }
            foreach (GameObject go in all)
            {
                if (go.name == name && go.Live)
                    return go;
            }
            return null;
        }
    }
}
