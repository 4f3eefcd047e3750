/*
 * Serializable unread-message summary filled from JSON by Unity's JsonUtility; JSON keys must
 * match these field names.
 */
using UnityEngine;

namespace Game.Platform
{
    [System.Serializable]
    public class UnReadMsg
    {
        public string uid;
        public int count;
        public long time;
        public string lastMessage;
        public static UnReadMsg CreateFromJSON(string jsonString)
        {
            return UnityEngine.JsonUtility.FromJson<UnReadMsg>(jsonString);
        }
    }
}
