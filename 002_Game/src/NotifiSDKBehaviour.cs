/*
 * Ties local notifications to the app lifecycle: pending notifications are cleared when the
 * behaviour wakes and on every pause change, and the notification manager's Start is called when
 * the app pauses or quits.
 */
using UnityEngine;
using Game.Platform;
using Game;

public class NotifiSDKBehaviour : MonoBehaviour
{
	// Use this for initialization
	void Awake () {
        if (Singleton<NotifiSDKMgr>.singleton == null)
            new NotifiSDKMgr();   // nothing else makes the manager; it is the first to ask
        Singleton<NotifiSDKMgr>.singleton.GetNotifiSDK.Clear();
        Debug.Log("NotifiSDKBehaviour Awake clear");
	}

    void OnApplicationPause(bool pause)
    {
        // Clearing before Start on pause means Start begins from an empty set, and clearing on
        // resume removes anything queued while the app was away.
        Singleton<NotifiSDKMgr>.singleton.GetNotifiSDK.Clear();
        if (pause)
        {
            Singleton<NotifiSDKMgr>.singleton.Start();
            Debug.Log("start NotifiSDKInfo");
        }
        else
        {
            Debug.Log("clear NotifiSDKInfo");
        }
    }

    public void OnApplicationQuit()
    {
        Singleton<NotifiSDKMgr>.singleton.Start();
        Debug.Log("OnApplicationQuit start NotifiSDKInfo");
    }
}
