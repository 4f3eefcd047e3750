using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class logTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    public void testLog()
    {
        Dictionary<string, object> testLogData = new Dictionary<string, object>();
        testLogData.Add("hello","123123123");
        Debug.Log(Analytics.CustomEvent("111", testLogData));
    }
	// Update is called once per frame
	void Update () {
	
	}
}
