using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// Marks an effect that removes itself: its object is destroyed time seconds after it starts,
    /// so the code that made it need not delete it.
    /// </summary>
    public class AutoDestroy : MonoBehaviour
    {
        public float time = 1f;

        void Start()
        {
            Destroy(gameObject, time);
        }
    }
}
