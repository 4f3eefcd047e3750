// A stand-in for the Unity engine, written for running this project's scripts off Unity: Component and Behaviour.
namespace UnityEngine
{
    /// <summary>
    /// Lookups pass through to the GameObject, so on an object marked isPlaceholder a missing
    /// component can be created and returned, where Unity gives null.
    /// </summary>
    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return mGameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        // Awake has run; OnEnable has run without a later OnDisable; Start has run.
        internal bool mAwoken, mEnabledCalled, mStarted;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (!mAwoken || !gameObject.activeInHierarchy) return;
                if (value) EngineHost.Enable(this);
                else EngineHost.Disable(this);
            }
        }
        public bool isActiveAndEnabled { get { return mEnabledCalled; } }
    }
}
