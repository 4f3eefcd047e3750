using ExitGames.Client.Photon;
using Game.Character;
using Game.Data;
using Game.Messages;
using UnityEngine;

namespace Game.UI
{
    public class SettingModel : CSingleton<SettingModel>
    {

        public void SetCustomizationData(int type, int id, System.Action<object[]> action = null, object[] objs = null)
        {
            SetCustomizationData((GameItemType)type, id, action, objs);
        }

        public void SetCustomizationData(GameItemType type, int id, System.Action<object[]> action = null, object[] objs = null)
        {
            IAsyncCall asyncCall = Player.Me.SendR("SetCustomizationData", type, id);
            asyncCall.OnResult = delegate(object obj)
            {
                UseItemResult status = (UseItemResult)obj;
                if (status == UseItemResult.status_notOwned)
                {
                    TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60002));
                    return;
                }
                Debug.Log("使用成功:" + obj + "    ID:" + id);
                if (type == GameItemType.headFrame)
                {
                    Player.Me.data.baseInfo.frame_id = id;
                    UIMgr.singleton.BoradCast("Event_SetHeadFream", id);
                }
                else if (type == GameItemType.enterAnimation)
                {
                    Player.Me.data.customizationdata.m_nEnterRoomEffectId = id;
                    UIMgr.singleton.BoradCast("Event_SetJoinEff", id);
                }
                else if (type == GameItemType.chatBubble)
                {
                    Player.Me.data.customizationdata.m_nPapawId = id;
                    UIMgr.singleton.BoradCast("Event_SetPaopao", id);
                }
                else if (type == GameItemType.mic)
                {
                    Player.Me.data.customizationdata.m_nMicrophoneId = id;
                    UIMgr.singleton.BoradCast("Event_SetMic", id);
                }
                else if (type == GameItemType.zhuye)
                {
                    Player.Me.data.customizationdata.m_nHomePageId = id;
                    UIMgr.singleton.BoradCast("Event_SetRoleFrame", id);
                }

                if (action != null)
                {
                    action(objs);
                }
            };
         }

    }
}
