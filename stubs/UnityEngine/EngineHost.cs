// A stand-in for the Unity engine, written for running this project's scripts off Unity: the player loop that a host drives frame by frame, and the object lifecycle.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's player loop, driven by the host calling Tick; each tick runs
    /// FixedUpdate exactly once whatever deltaSeconds is, where Unity runs it zero or more times
    /// per frame on a fixed time step.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();

        // Set by Application.Quit; the host ends its loop and calls Quit().
        public static bool quitRequested { get; internal set; }

        // The live scene objects that have no parent.
        public static GameObject[] Roots()
        {
            return sObjects.Where(g => g.transform.mParent == null).ToArray();
        }

        // Runs one frame: Start (pending), FixedUpdate, Update, coroutines, LateUpdate, end-of-frame coroutines, destroys, scene loads.
        public static void Tick(float deltaSeconds)
        {
            Time.Advance(deltaSeconds);
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (!b.mEnabledCalled || b.mStarted || b.mDestroyed) continue;
                b.mStarted = true;
                if (Messages.Call(b, "Start", null) is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
            }
            Broadcast("FixedUpdate", null, true);
            Broadcast("Update", null, true);
            Coroutines.Run(false);
            Broadcast("LateUpdate", null, true);
            Coroutines.Run(true);
            foreach (var pair in sDestroyQueue.ToArray())
            {
                if (pair.Value > Time.time) continue;
                sDestroyQueue.Remove(pair);
                if (Object.Alive(pair.Key)) DestroyNow(pair.Key);
            }
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        // Sends a message (e.g. OnApplicationPause with true) to every live behaviour.
        public static void Broadcast(string method, object arg)
        {
            Broadcast(method, arg, false);
        }
        static void Broadcast(string method, object arg, bool startedOnly)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
                if (b.mEnabledCalled && !b.mDestroyed && (b.mStarted || !startedOnly) && Messages.Has(b.GetType(), method))
                    Messages.Call(b, method, arg);
        }

        // Ends the application: OnApplicationQuit to all, then every object is destroyed.
        public static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            foreach (GameObject go in Roots()) DestroyNow(go);
        }

        internal static void Register(GameObject go)
        {
            go.mIsAsset = false;
            sObjects.Add(go);
            foreach (Component c in go.mComponents) Register(c);
            foreach (Transform t in go.transform.mChildren) Register(t.gameObject);
        }
        internal static void Register(Component c)
        {
            if (c is MonoBehaviour) sBehaviours.Add((MonoBehaviour)c);
        }

        internal static void QueueDestroy(Object obj, float at)
        {
            sDestroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
        }

        // Unity's activation: Awake (once) then OnEnable for each enabled behaviour under an object that just became active.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (Transform t in go.transform.mChildren.ToArray())
                if (t.gameObject.mActiveSelf) Activate(t.gameObject);
        }
        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.mDestroyed) return;
            if (!b.mAwoken)
            {
                b.mAwoken = true;
                if (c.gameObject.isPlaceholder) Placeholders.FillFields(c);
                if (b is MonoBehaviour) Messages.Call((MonoBehaviour)b, "Awake", null);
            }
            if (b.mEnabled && !b.mEnabledCalled && b.gameObject.activeInHierarchy) Enable(b);
        }
        internal static void Enable(Behaviour b)
        {
            b.mEnabledCalled = true;
            if (b is MonoBehaviour) Messages.Call((MonoBehaviour)b, "OnEnable", null);
        }
        internal static void Disable(Behaviour b)
        {
            b.mEnabledCalled = false;
            if (b is MonoBehaviour) Messages.Call((MonoBehaviour)b, "OnDisable", null);
        }
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
                if (c is Behaviour && ((Behaviour)c).mEnabledCalled) Disable((Behaviour)c);
            }
            foreach (Transform t in go.transform.mChildren.ToArray()) Deactivate(t.gameObject);
        }
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                go.transform.SetParentRaw(null);
                DestroyTree(go);
            }
            else if (comp is Transform)
                Debug.LogError("Destroying the Transform component is not allowed");
            else if (comp != null)
            {
                if (comp is Behaviour && ((Behaviour)comp).mEnabledCalled) Disable((Behaviour)comp);
                Kill(comp);
                comp.gameObject.mComponents.Remove(comp);
            }
            else obj.mDestroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray()) Kill(c);
            foreach (Transform t in go.transform.mChildren.ToArray()) DestroyTree(t.gameObject);
            go.mDestroyed = true;
            sObjects.Remove(go);
        }
        static void Kill(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                b.StopAllCoroutines();
                if (b.mAwoken) Messages.Call(b, "OnDestroy", null);
                sBehaviours.Remove(b);
            }
            c.mDestroyed = true;
        }
    }
}
