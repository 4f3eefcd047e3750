/*
 * A MonoBehaviour with empty Start and Update, so it adds no behavior.
 */
using UnityEngine;

public class ShareData : MonoBehaviour {

    void Start () {

    }
	
	void Update () {
	
	}
}
