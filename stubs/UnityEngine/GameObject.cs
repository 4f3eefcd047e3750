// A stand-in for the Unity engine, written for running this project's scripts off Unity: GameObject, its components and activation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every object gets a RectTransform, where a new Unity GameObject gets a plain Transform. On
    /// objects marked isPlaceholder, GetComponent, GetComponent(string) and GetComponentInChildren
    /// build a missing component instead of returning null as Unity does.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true, mIsAsset, mDontDestroy;
        internal int mFillDepth;
        // Set on a prefab asset given its scripts (by the map) and on its clones: it makes no other game script when asked.
        internal bool mScripted;
        // Set on objects built from the prefab map (and their clones): a child or component asked of such an object and missing is made on the spot.
        public bool isPlaceholder;
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            mIsAsset = asset;
            transform = new RectTransform();
            Attach(transform);
            if (!asset) EngineHost.sObjects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
        }

        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return !mIsAsset && mActiveSelf && !mDestroyed && (transform.mParent == null || transform.mParent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            EngineHost.ActiveChanged(this, was);
        }

        public Component AddComponent(Type type)
        {
            if (mIsAsset) mScripted = true;
            return Add(type);
        }
        Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (!mIsAsset)
            {
                EngineHost.Register(c);
                if (activeInHierarchy) EngineHost.Wake(c);
            }
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
            if (!isPlaceholder || !Placeholders.CanMake(type) || mScripted && type.Assembly.GetName().Name.EndsWith("_Game")) return null;
            // a prefab's script has its serialized fields set even while its object is inactive
            Component made = Add(type);
            Placeholders.FillFields(made);
            return made;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in mComponents)
                if (c.GetType().Name == type && !c.mDestroyed) return c;
            Type t = isPlaceholder ? Placeholders.FindType(type) : null;
            return t != null && Placeholders.CanMake(t) ? Add(t) : null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in mComponents)
                if (c is T && !c.mDestroyed) list.Add((T)(object)c);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            if (all.Length > 0) return all[0];
            return isPlaceholder && Placeholders.CanMake(typeof(T)) ? (T)(object)Add(typeof(T)) : default(T);
        }
        // Only active objects unless asked for all, as in Unity (a prefab asset counts as active).
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!activeInHierarchy && !mIsAsset && !includeInactive) return;
            foreach (Component c in mComponents)
                if (c is T && !c.mDestroyed) list.Add((T)(object)c);
            foreach (Transform child in transform.mChildren)
                if (child.gameObject.mActiveSelf || includeInactive) child.gameObject.Collect(list, includeInactive);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (Component c in mComponents.ToArray())
                if (c is MonoBehaviour && Alive(c) && Messages.Has(c.GetType(), methodName))
                {
                    found = true;
                    Messages.Call((MonoBehaviour)c, methodName, value);
                }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name)
        {
            // "name#n" (a typed line): the n-th active object of that name, in the order dump shows them
            int hash = name.LastIndexOf('#'), n;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
                foreach (GameObject root in EngineHost.Roots())
                    foreach (Transform t in root.GetComponentsInChildren<Transform>())
                        if (t.name == name.Substring(0, hash) && --n == 0) return t.gameObject;
            foreach (GameObject go in EngineHost.sObjects.ToArray())
            {
                if (!go.activeInHierarchy || go.transform.mParent != null) continue;
                if (go.name == name) return go;
                int slash = name.IndexOf('/');
                if (slash > 0 && go.name == name.Substring(0, slash))
                {
                    Transform t = go.transform.Find(name.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            foreach (GameObject go in EngineHost.sObjects.ToArray())
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }
    }
}
