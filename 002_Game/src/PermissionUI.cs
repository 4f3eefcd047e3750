/*
 * Shows whether the camera and video permissions are granted, by turning on one of two objects for
 * each when the view is created. One button calls PermissionTool.OnOpenPermissSet and closes the
 * view. The other closes it and broadcasts "LoginGoonGame", which LoginUI's OnEvent handles by
 * running LoginGoNoGame.
 */
using Game;
using Game.Platform;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

public class PermissionUI: View
{
    [SerializeField]
    private GameObject cameEnobj;
    [SerializeField]
    private GameObject cameDisObj;
    [SerializeField]
    private GameObject vidEnobj;
    [SerializeField]
    private GameObject vidDisobj;

    private bool hasCamePer = true;
    private bool hasVidPer = true;
    
	protected override void CreateImp(System.Object val)
	{
	    hasCamePer = PermissionTool.CheckCamera();
        hasVidPer = PermissionTool.CheckVido(true);
        cameEnobj.SetActive(hasCamePer);
        cameDisObj.SetActive(!hasCamePer);
        vidEnobj.SetActive(hasVidPer);
        vidDisobj.SetActive(!hasVidPer);
	}

    public void OnClickOpenSet()
    {
        PermissionTool.OnOpenPermissSet();
        Close();
    }
    public void GoOnGame()
    {
        Close();

        Singleton<UIMgr>.singleton.BoradCast("LoginGoonGame");
    }
}
