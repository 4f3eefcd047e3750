/*
 * The unread counts of all chat conversations, as the chat SDK reports them in JSON. A bare JSON
 * array is wrapped as the items field, since JsonUtility reads only objects.
 */
using System.Collections.Generic;

namespace Game.Platform
{
    [System.Serializable]
    public class UnReadMsgList
    {
        public List<UnReadMsg> items = new List<UnReadMsg>();

        public static UnReadMsgList CreateFromJSON(string jsonString)
        {
            if (string.IsNullOrEmpty(jsonString))
                return null;
            string json = jsonString.TrimStart();
            if (json.StartsWith("["))
                json = "{\"items\":" + json + "}";
            UnReadMsgList list = UnityEngine.JsonUtility.FromJson<UnReadMsgList>(json);
            if (list != null && list.items == null)
                list.items = new List<UnReadMsg>();
            return list;
        }
    }
}
