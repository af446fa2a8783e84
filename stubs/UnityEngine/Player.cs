// Stand-in only (not a Unity type): the player loop that Unity runs for a scene, driven here by the start.
// It sends Awake/OnEnable/Start/FixedUpdate/Update/OnPostRender/OnGUI/OnDisable, resumes coroutines and
// carries out Destroy at the end of each frame. An exception in a message is logged and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<WWW> downloads = new List<WWW>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int endOfFrameTick;

        /// <summary>Runs Start on every added component that is active and enabled, in the order they were added.</summary>
        public static void RunPendingStarts()
        {
            foreach (MonoBehaviour mb in pendingStarts.ToArray())
            {
                if (mb.destroyed)
                {
                    pendingStarts.Remove(mb);
                    continue;
                }
                if (!mb.awoken || !mb.enabled || !mb.go.Live)
                    continue;
                pendingStarts.Remove(mb);
                mb.started = true;
                IEnumerator routine = Send(mb, "Start") as IEnumerator;
                if (routine != null)
                    mb.StartCoroutine(routine);
            }
        }

        /// <summary>One frame: FixedUpdate, Update, coroutines, OnGUI, OnPostRender, end-of-frame coroutines, Destroy.</summary>
        public static void Frame()
        {
            // What a host message or touch destroyed between frames is gone first: Unity ends the
            // frame the message came in before the next one starts.
            DestroyQueued();
            Time.frameCount++;
            Time.elapsed += Time.deltaTime;
            RunPendingStarts();
            Broadcast("FixedUpdate");
            Broadcast("Update");
            ResumeCoroutines(false);
            Broadcast("OnGUI");
            foreach (GameObject go in GameObject.all.ToArray())
            {
                Camera camera = go.GetComponent<Camera>();
                if (camera == null || !camera.enabled || !go.Live)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.started && mb.enabled && !mb.destroyed)
                        Send(mb, "OnPostRender");
                }
            }
            ResumeCoroutines(true);
            DestroyQueued();
            Input.EndFrame();
        }

        static void DestroyQueued()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>Runs frames (at least one, at most maxFrames) until done() is true or, without done, until
        /// IsIdle; returns the number of frames run. Waits for running downloads between frames.</summary>
        public static int RunUntilIdle(int maxFrames, Func<bool> done = null)
        {
            int frames = 0;
            while (frames < maxFrames)
            {
                WaitForDownloads();
                Frame();
                frames++;
                if (done != null ? done() : IsIdle)
                    break;
            }
            return frames;
        }

        /// <summary>No coroutine waits, no Start is due and no download runs.</summary>
        public static bool IsIdle
        {
            get
            {
                downloads.RemoveAll(w => w.isDone);
                return coroutines.Count == 0 && downloads.Count == 0
                    && !pendingStarts.Any(mb => !mb.destroyed && mb.awoken && mb.enabled && mb.go.Live);
            }
        }

        /// <summary>Destroys every object and clears the loop, for a new scene (Application.LoadLevel).</summary>
        public static void Reset()
        {
            foreach (Object obj in toDestroy.ToArray())
                DestroyNow(obj);
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.transform.parentValue == null)
                    DestroyNow(go);
            }
            GameObject.all.Clear();
            behaviours.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            downloads.Clear();
            Time.elapsed = 0;
            Time.frameCount = 0;
            Input.Reset();
            GUI.skin = null;
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        }

        /// <summary>Takes the object and its children out of the scene as an asset (a prefab): they get no
        /// messages, are not found or hit, and Instantiate puts copies of them into the scene.</summary>
        public static void MakePrefab(GameObject go)
        {
            ChangeActive(go, () => go.isPrefab = true);
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabled && !mb.destroyed && mb.go.Live)
                    Send(mb, message);
            }
        }

        static void WaitForDownloads()
        {
            downloads.RemoveAll(w => w.isDone);
            if (downloads.Count == 0)
                return;
            // Sleep longer when every coroutine is only waiting for a download.
            bool blocked = coroutines.All(c => c.waitFor is WWW && !((WWW)c.waitFor).isDone);
            Task.WaitAny(downloads.Select(w => w.task).ToArray(), blocked ? 1000 : 10);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, object argument)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (argument == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(argument))))
                        return m;
                }
            }
            return null;
        }

        /// <summary>Calls a parameterless message such as Awake or Update; returns what it returned.</summary>
        internal static object Send(MonoBehaviour mb, string message)
        {
            var key = (mb.GetType(), message);
            MethodInfo m;
            if (!messages.TryGetValue(key, out m))
            {
                for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = m;
            }
            return m == null ? null : Invoke(mb, m, null);
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.go.Live)
                Send(mb, "OnEnable");
        }

        // ---- active state ----

        internal static List<GameObject> LiveSubtree(GameObject go)
        {
            var list = new List<GameObject>();
            if (go.Live)
                AddLive(go.transform, list);
            return list;
        }

        static void AddLive(Transform t, List<GameObject> list)
        {
            list.Add(t.go);
            foreach (Transform child in t.children)
            {
                if (child.go.activeSelfValue && !child.go.destroyed)
                    AddLive(child, list);
            }
        }

        /// <summary>Makes a change to the hierarchy and sends Awake/OnEnable or OnDisable to what it woke or put to sleep.</summary>
        internal static void ChangeActive(GameObject go, Action change)
        {
            List<GameObject> before = LiveSubtree(go);
            change();
            bool live = go.Live;
            if (before.Count > 0 && !live)
                Deactivate(before);
            else if (before.Count == 0 && live)
                Activate(LiveSubtree(go));
        }

        internal static void Activate(List<GameObject> list)
        {
            foreach (GameObject go in list)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed)
                        continue;
                    if (!mb.awoken)
                        Awaken(mb);
                    else if (mb.enabled)
                        Send(mb, "OnEnable");
                }
            }
        }

        /// <summary>OnDisable, and the coroutines stop, as when Unity deactivates an object.</summary>
        static void Deactivate(List<GameObject> list)
        {
            foreach (GameObject go in list)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed)
                        continue;
                    if (mb.awoken && mb.enabled)
                        Send(mb, "OnDisable");
                    StopCoroutines(mb);
                }
            }
        }

        // ---- destroy ----

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> live = LiveSubtree(go);
                Deactivate(live);
                if (go.transform.parentValue != null)
                    go.transform.parentValue.children.Remove(go.transform);
                go.transform.parentValue = null;
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the Transform component is not permitted: destroy the GameObject instead.");
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && mb.enabled && c.go.Live)
                    Send(mb, "OnDisable");
                c.go.components.Remove(c);
                ForgetComponent(c);
                return;
            }
            obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            GameObject.all.Remove(go);
            foreach (Component c in go.components)
                ForgetComponent(c);
            foreach (Transform child in go.transform.children.ToArray())
                MarkDestroyed(child.go);
        }

        static void ForgetComponent(Component c)
        {
            c.destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
                return;
            StopCoroutines(mb);
            behaviours.Remove(mb);
            pendingStarts.Remove(mb);
        }

        // ---- coroutines ----

        /// <summary>Moves the coroutine on to its next yield and notes what it now waits for.</summary>
        internal static void Step(Coroutine c)
        {
            if (c.done)
                return;
            if (c.owner.destroyed || !c.owner.go.Live)
            {
                End(c, true);
                return;
            }
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                End(c, true);
                return;
            }
            if (!more)
            {
                End(c, false);
                return;
            }
            object y = c.routine.Current;
            c.yieldFrame = Time.frameCount;
            c.yieldTick = endOfFrameTick;
            if (y is IEnumerator)
                y = c.owner.StartCoroutine((IEnumerator)y);
            c.waitFor = y;
            // A hair early, so that steps which should meet the time do despite float rounding.
            if (y is WaitForSeconds)
                c.resumeTime = Time.elapsed + ((WaitForSeconds)y).seconds - 1e-6;
            Coroutine child = y as Coroutine;
            if (child != null)
            {
                if (!child.done)
                    child.waiters.Add(c);
                else if (child.failed)
                    End(c, true);
                else
                {
                    // As in Unity, a coroutine that has already ended is passed at once.
                    c.waitFor = null;
                    Step(c);
                }
            }
        }

        static void End(Coroutine c, bool failed)
        {
            if (c.done)
                return;
            c.done = true;
            c.failed = failed;
            coroutines.Remove(c);
            // A nested coroutine that ends resumes the one waiting on it at once.
            foreach (Coroutine waiter in c.waiters.ToArray())
            {
                if (waiter.waitFor != c)
                    continue;
                if (failed)
                    End(waiter, true);
                else
                    Step(waiter);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == (object)mb)
                    End(c, true);
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            if (endOfFrame)
                endOfFrameTick++;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || (c.waitFor is WaitForEndOfFrame) != endOfFrame)
                    continue;
                if (endOfFrame ? c.yieldTick >= endOfFrameTick : c.yieldFrame >= Time.frameCount)
                    continue;
                if (Ready(c))
                    Step(c);
            }
        }

        static bool Ready(Coroutine c)
        {
            object y = c.waitFor;
            if (y is WaitForSeconds)
                return Time.elapsed >= c.resumeTime;
            if (y is WWW)
                return ((WWW)y).isDone;
            if (y is AsyncOperation)
                return ((AsyncOperation)y).isDone;
            if (y is Coroutine)
                return ((Coroutine)y).done;
            return true;
        }
    }
}
