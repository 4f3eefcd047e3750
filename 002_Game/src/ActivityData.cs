/*
 * Holds one activity banner's id, type, image and link, loads its image asynchronously on Start
 * and forwards clicks to the owning ActivityInit.
 */
using System;
using UnityEngine;
using Game;
using Game.UI;
using UnityEngine.UI;

public class ActivityData : View
{
	public int id;
	public int type;
	public String image;
	public String link;

	public ActivityInit parent;
	// Use this for initialization
	void Start()
	{
		if (Singleton<_ResourceMgr>.singleton != null)
		{
			Singleton<_ResourceMgr>.singleton.ResourceLoadAsync(image, OnLoadEnd);
		}
	}

	public void OnLoadEnd(BaseLoadInfo obj)
	{
		// Unity's bool check is false once this object is destroyed, so a load that finishes late
		// does nothing.
		if (this)
		{
			resources.LoadImage(GetComponent<Image>(),image, String.Empty);
		}
	}

	public void Click()
	{
		parent.OnClick(type,link);
	}
	// Update is called once per frame
	void Update()
	{

	}
}
