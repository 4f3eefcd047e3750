/*
 * Start and ResetAnim apply the same rest pose, and the show methods only switch objects on, so
 * the light goes off again only through ResetAnim or InitLight.
 */
using UnityEngine;
using DG.Tweening;

public class ChouJiangAnimControl : MonoBehaviour {

    public GameObject light;
    public GameObject Bone;
    public GameObject fogroot;
	// Use this for initialization
	void Start () {
        light.SetActive(false);
        // The eulerAngles initializer overwrites the empty quaternion, giving a rotation of -40.6
        // degrees about local Z.
        Bone.transform.localRotation = new Quaternion()
        {
            eulerAngles = new Vector3(0, 0, -40.6f)
        };

        fogroot.SetActive(false);

    }

    public void ResetAnim()
    {
        light.SetActive(false);
        Bone.transform.localRotation = new Quaternion()
        {
            eulerAngles = new Vector3(0, 0, -40.6f)
        };

        fogroot.SetActive(false);
    }

    public void showFog()
    {
        fogroot.SetActive(true);

    }

    public void ShowLight()
    {
        light.SetActive(true);
    }

    public void InitLight()
    {
        light.SetActive(false);
        // Plays the default clip of an Animation component, which must sit on this same
        // GameObject.
        this.GetComponent<Animation>().Play();
    }

    // Update is called once per frame
    void Update () {
	
	}
}
