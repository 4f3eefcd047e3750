/*
 * Opens the anchor list: requests GetAnchorInfoList from the world and, when the result arrives,
 * opens MeiyanzhuboUI with the list wrapped in an AnchorUIParam.
 */
using UnityEngine;
using Game.UI;

namespace Game.UI
{
    public class MeiyanzhuboModel : CSingleton<MeiyanzhuboModel>
    {
        public MeiyanzhuboModel()
        {

        }
        public void Open()
        {
            Player.Me.SendToWorld("GetAnchorInfoList").OnResult += delegate (object anchorListRet)
            {
                AnchorUIParam param = new AnchorUIParam();
                // If the result is not a List<AnchorInfo>, anchorList ends up null.
                param.anchorList = anchorListRet as System.Collections.Generic.List<AnchorInfo>;
                Singleton<UIMgr>.singleton.Open("MeiyanzhuboUI", param);
            };
        }

    }
}
